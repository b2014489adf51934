/*
 * Carries the single title value for a window-properties update.
 */
namespace DordeVik.BrowserProcess.WinForms.CADCommands
{
    public class UpdateWindowPropertiesCommand
    {
        public string Title { get; set; }
    }
}
