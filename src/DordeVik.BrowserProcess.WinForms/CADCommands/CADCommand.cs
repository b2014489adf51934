/*
 * Pairs a command verb with its parameters, which are kept as an untyped Newtonsoft JSON object.
 */
using Newtonsoft.Json.Linq;

namespace DordeVik.BrowserProcess.WinForms.CADCommands
{
    public class CADCommand
    {
        public string Verb { get; set; }
        public JObject CommandParameters { get; set; }
    }
}
