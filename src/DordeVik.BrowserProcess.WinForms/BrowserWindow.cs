/*
 * Builds a form filled by a Chromium browser control at the requested address. The form exposes
 * the given bridge to page script under the name cadBridge, and its title bar, taskbar icon and
 * visibility follow the settings.
 */
using System.Windows.Forms;
using CefSharp.WinForms;

namespace DordeVik.BrowserProcess.WinForms
{
    public class BrowserWindow : Form
    {
        public BrowserWindow(WindowSettings settings, CADBridge bridge)
        {
            Browser = new ChromiumWebBrowser(settings.Url) { Dock = DockStyle.Fill };
            Browser.JavascriptObjectRepository.Register("cadBridge", bridge, true);
            Controls.Add(Browser);
            if (!settings.ShowTitleBar)
            {
                FormBorderStyle = FormBorderStyle.None;
            }
            ShowInTaskbar = settings.ShowTaskBarIcon;
            Visible = settings.IsVisible;
        }

        public ChromiumWebBrowser Browser { get; }
    }
}
