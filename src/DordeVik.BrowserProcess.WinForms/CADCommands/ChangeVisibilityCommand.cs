/*
 * Carries one flag saying whether a window should be visible.
 */
namespace DordeVik.BrowserProcess.WinForms.CADCommands
{
    public class ChangeVisibilityCommand
    {
        public bool IsVisible { get; set; }
    }
}
