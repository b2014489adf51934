// Stand-in for CefSharp, which no package registry here serves: Chromium cannot be had on this machine.
// Holds only the members that DordeVik.BrowserProcess.WinForms calls.
using System.Threading.Tasks;

namespace CefSharp
{
    public interface IJavascriptCallback
    {
        Task ExecuteAsync(params object[] parms);
    }
}
