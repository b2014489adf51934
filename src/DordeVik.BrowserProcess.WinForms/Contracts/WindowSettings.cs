/*
 * A mutable settings bag for a window: a URL, flags for the title bar and taskbar icon, and
 * visibility.
 */
namespace DordeVik.BrowserProcess.WinForms
{
    public class WindowSettings
    {
        public string Url { get; set; }
        public bool ShowTitleBar { get; set; }
        public bool ShowTaskBarIcon { get; set; }
        public bool IsVisible { get; set; }
    }
}
