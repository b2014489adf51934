/*
 * Bundles a request string with three CefSharp JavaScript callbacks for success, failure and
 * progress, and gives each instance its own identifier.
 */
using System;
using CefSharp;

namespace DordeVik.BrowserProcess.WinForms
{
    public class IncomingRequest
    {
        public IncomingRequest(string request, IJavascriptCallback onSuccess, IJavascriptCallback onFailure, IJavascriptCallback onProgress)
        {
            // A new Guid is made on every construction, so two requests with identical text still
            // get distinct ids.
            Id = Guid.NewGuid();
            Request = request;
            OnSuccess = onSuccess;
            OnFailure = onFailure;
            OnProgress = onProgress;

        }

        public Guid Id { get; }
        public string Request { get; }
        public IJavascriptCallback OnSuccess { get; }
        public IJavascriptCallback OnFailure { get; }
        public IJavascriptCallback OnProgress { get; }
    }
}
