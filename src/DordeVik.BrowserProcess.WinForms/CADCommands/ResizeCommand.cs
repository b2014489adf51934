/*
 * Carries an integer height and width for a resize command.
 */
namespace DordeVik.BrowserProcess.WinForms.CADCommands
{
    public class ResizeCommand
    {
        public int Height { get; set; }
        public int Width { get; set; }
    }
}
