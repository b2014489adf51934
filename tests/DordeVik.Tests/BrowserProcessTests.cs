/*
 * Tests the browser process through its host link. Command lines drive a real window whose
 * properties are then checked, and page requests go out through the bridge onto a StringWriter
 * while response lines are fed back and the recorded callbacks are inspected. One test starts the
 * built program under mono to check how it handles standard input and standard error. xUnit makes
 * a new instance per test, so each has its own link, output and callbacks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using CefSharp;
using DordeVik.BrowserProcess.WinForms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DordeVik.Tests
{
    public class BrowserProcessTests : IDisposable
    {
        private readonly StringWriter output = new StringWriter();
        private readonly CADHostLink link;
        private readonly RecordingCallback onSuccess = new RecordingCallback();
        private readonly RecordingCallback onFailure = new RecordingCallback();
        private readonly RecordingCallback onProgress = new RecordingCallback();

        public BrowserProcessTests()
        {
            link = new CADHostLink(output);
        }

        /// <summary>
        /// Records each callback call by parsing its first argument, the JSON string that Answer
        /// passes, so assertions can read fields such as Progress or Status.
        /// </summary>
        private class RecordingCallback : IJavascriptCallback
        {
            public List<JObject> Calls { get; } = new List<JObject>();

            public Task ExecuteAsync(params object[] parms)
            {
                Calls.Add(JObject.Parse((string)parms[0]));
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Wraps the verb and parameters as the inner JSON string, then puts that string in a
        /// CADCommand envelope with a new Id, matching the two-stage decoding in Receive.
        /// </summary>
        private static string CommandLine(string verb, object parameters)
        {
            string content = JsonConvert.SerializeObject(new { Verb = verb, CommandParameters = JObject.FromObject(parameters) });
            return JsonConvert.SerializeObject(new { Id = Guid.NewGuid(), MessageType = "CADCommand", MessageTarget = "Browser", MessageContent = content });
        }

        /// <summary>
        /// The content is serialized on its own so that MessageContent is a JSON string, which
        /// Answer parses before adding the envelope's Id and MessageType.
        /// </summary>
        private static string ResponseLine(Guid id, object content)
        {
            return JsonConvert.SerializeObject(new { Id = id, MessageType = "Response", MessageTarget = "Browser", MessageContent = JsonConvert.SerializeObject(content) });
        }

        private BrowserWindow CreateWindow(bool showTitleBar = true, bool showTaskBarIcon = true)
        {
            link.Receive(CommandLine("CreateWindow", new { Url = "https://example.com/", ShowTitleBar = showTitleBar, ShowTaskBarIcon = showTaskBarIcon }));
            return link.Window;
        }

        public void Dispose()
        {
            // Disposes the window the test created; the null check covers tests that made none.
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
            // A window made without a title bar is the only case that sets FormBorderStyle to
            // None.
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

            // MoveBy adds to the current location: from a start of (x, y) the result is (x + 100,
            // y - 20).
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

        [Fact]
        public void Window_commands_without_an_open_window_are_refused()
        {
            Assert.Throws<InvalidOperationException>(() => link.Receive(CommandLine("MoveBy", new { X = 1, Y = 1 })));

            // Closing the shown window disposes it, so the IsDisposed check refuses the next
            // command too.
            CreateWindow().Close();
            Assert.Throws<InvalidOperationException>(() => link.Receive(CommandLine("Resize", new { Width = 640, Height = 480 })));
        }

        [Fact]
        public void A_line_that_fails_is_reported_on_standard_error_and_the_next_is_read()
        {
            // Launches the built program under mono with standard input and error redirected;
            // UseShellExecute must be false for redirection to work.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + new Uri(typeof(Program).Assembly.CodeBase).LocalPath + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardError = true
            };
            using (Process process = Process.Start(start))
            {
                // The first line is not JSON and fails in deserialization; the second is valid but
                // finds no window. Both messages must reach standard error, which shows the reader
                // carries on after a failure.
                process.StandardInput.WriteLine("not json");
                process.StandardInput.WriteLine(CommandLine("MoveBy", new { X = 1, Y = 1 }));
                // Closing input ends the reader loop, which stops the message loop, so an exit
                // code of 0 shows a normal shutdown.
                process.StandardInput.Close();
                string errors = process.StandardError.ReadToEnd();
                process.WaitForExit();

                Assert.Equal(0, process.ExitCode);
                Assert.Contains("Unexpected character", errors);
                Assert.Contains("No window is open for MoveBy.", errors);
            }
        }

        // The page's call on the bound object, as the browser makes it; returns the request line sent to the CAD host.
        private JObject SendPageRequest(string request)
        {
            CADBridge bridge = (CADBridge)CreateWindow().Browser.JavascriptObjectRepository["cadBridge"];
            bridge.SendRequest(request, onSuccess, onFailure, onProgress);
            // Exactly one non-empty line must have been written, the request message, which is
            // returned parsed.
            return JObject.Parse(Assert.Single(output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)));
        }

        [Fact]
        public void Request_answered_with_progress_then_success_reaches_the_page()
        {
            JObject request = SendPageRequest("{\"Query\":\"Layers\"}");
            Assert.Equal("Request", (string)request["MessageType"]);
            Assert.Equal("CAD", (string)request["MessageTarget"]);
            Assert.Equal("{\"Query\":\"Layers\"}", (string)request["MessageContent"]);
            // Responses must carry this Id, the key of the open request.
            Guid id = (Guid)request["Id"];

            link.Receive(ResponseLine(id, new { Status = "Progress", Progress = 40 }));
            link.Receive(ResponseLine(id, new { Status = "Progress", Progress = 80 }));
            link.Receive(ResponseLine(id, new { Status = "Success", Progress = 100, Response = "Layer 0" }));
            // This arrives after the success removed the entry, so it must reach no callback.
            link.Receive(ResponseLine(id, new { Status = "Failure", ErrorCode = 9 }));

            Assert.Equal(new[] { 40, 80 }, onProgress.Calls.ConvertAll(call => (int)call["Progress"]));
            JObject success = Assert.Single(onSuccess.Calls);
            Assert.Equal("Success", (string)success["Status"]);
            Assert.Equal("Layer 0", (string)success["Response"]);
            Assert.Equal(onProgress.Calls[0]["Id"], success["Id"]);
            // The page receives the Id held by the incoming request, not the message Id, and the
            // progress and success calls carry the same one.
            Assert.NotEqual(id, (Guid)success["Id"]);
            Assert.Empty(onFailure.Calls);
        }

        [Fact]
        public void Request_answered_with_failure_reaches_the_page()
        {
            Guid id = (Guid)SendPageRequest("{\"Query\":\"Blocks\"}")["Id"];

            // An answer for an Id with no open request is dropped and must not reach the page.
            link.Receive(ResponseLine(Guid.NewGuid(), new { Status = "Success", Response = "not this one" }));
            link.Receive(ResponseLine(id, new { Status = "Failure", ErrorCode = 404, ErrorMessage = "No blocks" }));

            JObject failure = Assert.Single(onFailure.Calls);
            Assert.Equal("Failure", (string)failure["Status"]);
            Assert.Equal(404, (int)failure["ErrorCode"]);
            Assert.Equal("No blocks", (string)failure["ErrorMessage"]);
            Assert.Empty(onSuccess.Calls);
            Assert.Empty(onProgress.Calls);
        }
    }
}
