using System;
using System.Drawing;
using System.Windows.Forms;
using DordeVik.BrowserProcess.WinForms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DordeVik.Tests
{
    public class BrowserProcessTests : IDisposable
    {
        private readonly CADHostLink link = new CADHostLink();

        private static string CommandLine(string verb, object parameters)
        {
            string content = JsonConvert.SerializeObject(new { Verb = verb, CommandParameters = JObject.FromObject(parameters) });
            return JsonConvert.SerializeObject(new { Id = Guid.NewGuid(), MessageType = "CADCommand", MessageTarget = "Browser", MessageContent = content });
        }

        private BrowserWindow CreateWindow(bool showTitleBar = true, bool showTaskBarIcon = true)
        {
            link.Receive(CommandLine("CreateWindow", new { Url = "https://example.com/", ShowTitleBar = showTitleBar, ShowTaskBarIcon = showTaskBarIcon }));
            return link.Window;
        }

        public void Dispose()
        {
            link.Window?.Dispose();
        }

        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void CreateWindow_shows_the_browser_at_the_url(bool showTitleBar, bool showTaskBarIcon)
        {
            BrowserWindow window = CreateWindow(showTitleBar, showTaskBarIcon);

            Assert.True(window.Visible);
            Assert.Equal("https://example.com/", window.Browser.Address);
            Assert.Equal(DockStyle.Fill, window.Browser.Dock);
            Assert.Equal(showTitleBar, window.FormBorderStyle != FormBorderStyle.None);
            Assert.Equal(showTaskBarIcon, window.ShowInTaskbar);
        }

        [Fact]
        public void ChangeUrl_loads_the_url()
        {
            BrowserWindow window = CreateWindow();
            link.Receive(CommandLine("ChangeUrl", new { Url = "https://example.com/help" }));

            Assert.Equal("https://example.com/help", window.Browser.Address);
        }

        [Fact]
        public void MoveBy_moves_the_window_from_where_it_is()
        {
            BrowserWindow window = CreateWindow();
            Point start = window.Location;
            link.Receive(CommandLine("MoveBy", new { X = 100, Y = -20 }));

            Assert.Equal(new Point(start.X + 100, start.Y - 20), window.Location);
        }

        [Fact]
        public void Resize_sets_width_and_height()
        {
            BrowserWindow window = CreateWindow();
            link.Receive(CommandLine("Resize", new { Width = 640, Height = 480 }));

            Assert.Equal(new Size(640, 480), window.Size);
        }

        [Fact]
        public void UpdateWindowProperties_sets_the_title()
        {
            BrowserWindow window = CreateWindow();
            link.Receive(CommandLine("UpdateWindowProperties", new { Title = "Drawing help" }));

            Assert.Equal("Drawing help", window.Text);
        }

        [Fact]
        public void ChangeVisibility_hides_and_shows_the_window()
        {
            BrowserWindow window = CreateWindow();
            link.Receive(CommandLine("ChangeVisibility", new { IsVisible = false }));
            Assert.False(window.Visible);

            link.Receive(CommandLine("ChangeVisibility", new { IsVisible = true }));
            Assert.True(window.Visible);
        }
    }
}
