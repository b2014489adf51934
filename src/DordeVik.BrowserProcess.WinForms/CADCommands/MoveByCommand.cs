/*
 * Carries an integer X and Y offset for a move command.
 */
namespace DordeVik.BrowserProcess.WinForms.CADCommands
{
    public class MoveByCommand
    {
        public int X { get; set; }
        public int Y { get; set; }
    }
}
