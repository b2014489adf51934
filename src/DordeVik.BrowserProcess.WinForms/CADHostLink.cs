/*
 * Dispatches each JSON line from the CAD host: commands drive a single browser window, and
 * responses go to the bridge that the window exposes to its page. Receive reads the envelope and
 * picks the path by MessageType, ignoring other types without error. Execute decodes the verb's
 * parameters and acts on Window. CreateWindow must come first, since every other verb needs an
 * open, undisposed window. A second CreateWindow replaces Window, and all windows share one bridge
 * and so one set of open requests.
 */
using System;
using System.IO;
using DordeVik.BrowserProcess.WinForms.CADCommands;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DordeVik.BrowserProcess.WinForms
{
    public class CADHostLink
    {
        private readonly CADBridge bridge;

        public CADHostLink(TextWriter output)
        {
            bridge = new CADBridge(output);
        }

        public BrowserWindow Window { get; private set; }

        public void Receive(string line)
        {
            Message message = JsonConvert.DeserializeObject<Message>(line);
            if (message.MessageType == "CADCommand")
            {
                Execute(JsonConvert.DeserializeObject<CADCommand>(message.MessageContent));
            }
            else if (message.MessageType == "Response")
            {
                bridge.Answer(message);
            }
        }

        private void Execute(CADCommand command)
        {
            JObject parameters = command.CommandParameters;
            // Refusal throws rather than returning, so the caller can report it; for example
            // MoveBy before any CreateWindow, or after the window was closed and disposed, fails
            // here.
            if (command.Verb != "CreateWindow" && (Window == null || Window.IsDisposed))
            {
                throw new InvalidOperationException("No window is open for " + command.Verb + ".");
            }
            switch (command.Verb)
            {
                case "CreateWindow":
                    CreateWindowCommand create = parameters.ToObject<CreateWindowCommand>();
                    Window = new BrowserWindow(new WindowSettings
                    {
                        Url = create.Url,
                        ShowTitleBar = create.ShowTitleBar,
                        ShowTaskBarIcon = create.ShowTaskBarIcon,
                        IsVisible = true
                    }, bridge);
                    break;
                case "ChangeUrl":
                    Window.Browser.Load(parameters.ToObject<ChangeUrlCommand>().Url);
                    break;
                case "MoveBy":
                    MoveByCommand move = parameters.ToObject<MoveByCommand>();
                    // Offsets are relative: a window at (200, 50) given X = 100 and Y = -20 ends
                    // at (300, 30).
                    Window.Left += move.X;
                    Window.Top += move.Y;
                    break;
                case "Resize":
                    ResizeCommand resize = parameters.ToObject<ResizeCommand>();
                    Window.Width = resize.Width;
                    Window.Height = resize.Height;
                    break;
                case "UpdateWindowProperties":
                    Window.Text = parameters.ToObject<UpdateWindowPropertiesCommand>().Title;
                    break;
                case "ChangeVisibility":
                    Window.Visible = parameters.ToObject<ChangeVisibilityCommand>().IsVisible;
                    break;
            }
        }
    }
}
