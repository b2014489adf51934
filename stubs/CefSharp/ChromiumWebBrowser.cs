// Stand-in for CefSharp's Chromium browser control: Chromium, a renderer, is not rebuilt here.
// It shows no page: it keeps the address it was given and draws it as text, so that a look at
// the window shows which page it holds.
using System.Windows.Forms;

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control
    {
        public ChromiumWebBrowser(string address)
        {
            Address = address;
        }

        public string Address { get; private set; }

        public JavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptObjectRepository();

        /// <summary>
        /// Address changes at once here, while CefSharp sets it on navigation.
        /// </summary>
        public void Load(string url)
        {
            Address = url;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Address, Font, ClientRectangle, ForeColor);
        }
    }
}
