/*
 * Wraps an outgoing request string and gives it a freshly generated Guid id.
 */
using System;

namespace DordeVik.BrowserProcess.WinForms
{
    public class OutgoingRequest
    {
        public OutgoingRequest(string request)
        {
            Id = Guid.NewGuid();
            Request = request;
        }

        public Guid Id { get; }
        public string Request { get; }
    }
}
