/*
 * Holds a starting URL plus flags for showing the title bar and the taskbar icon.
 */
namespace DordeVik.BrowserProcess.WinForms.CADCommands
{
    public class CreateWindowCommand
    {
        public string Url { get; set; }
        public bool ShowTitleBar { get; set; }
        public bool ShowTaskBarIcon { get; set; }
    }
}
