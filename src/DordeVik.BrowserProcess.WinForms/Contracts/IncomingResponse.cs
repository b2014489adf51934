/*
 * A read-only reply record whose values are set once by the constructor: the id it carries, a
 * message type, a status, a progress value, and a response body or an error code and message.
 */
using System;
using DordeVik.BrowserProcess.Status;

namespace DordeVik.BrowserProcess.WinForms
{
    public class IncomingResponse
    {
        /// <summary>
        /// Arguments put errorCode before response; the trailing strings response and errorMessage
        /// share a type, so swapping them still compiles.
        /// </summary>
        public IncomingResponse(Guid id, string messageType, ResponseStatus status, int progress, int errorCode, string response, string errorMessage)
        {

            Id = id;
            MessageType = messageType;
            Status = status;
            Progress = progress;
            Response = response;
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
        }

        public Guid Id { get; }
        public string MessageType { get; }
        public ResponseStatus Status { get; }
        public int Progress { get; }
        public string Response { get; }
        public int ErrorCode { get; }
        public string ErrorMessage { get; }
    }
}
