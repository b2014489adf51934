/*
 * Carries the single URL value of a URL-change command.
 */
namespace DordeVik.BrowserProcess.WinForms.CADCommands
{
    public class ChangeUrlCommand
    {
        public string Url { get; set; }
    }
}
