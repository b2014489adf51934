// Stand-in for CefSharp's repository of the objects bound for a page's JavaScript.
// It keeps each object under its name; no JavaScript runs here to call them.
using System.Collections.Generic;

namespace CefSharp
{
    public class JavascriptObjectRepository : Dictionary<string, object>
    {
        /// <summary>
        /// isAsync is ignored here, while CefSharp uses it for binding.
        /// </summary>
        public void Register(string name, object objectToBind, bool isAsync)
        {
            this[name] = objectToBind;
        }
    }
}
