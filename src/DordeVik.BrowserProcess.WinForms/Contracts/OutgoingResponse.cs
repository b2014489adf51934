/*
 * A reply record like IncomingResponse but with no message type. The id is supplied by the caller,
 * and every value is fixed at construction.
 */
using System;
using DordeVik.BrowserProcess.Status;

namespace DordeVik.BrowserProcess.WinForms
{
    public class OutgoingResponse
    {
        /// <summary>
        /// errorCode comes before response, and the trailing strings response and errorMessage can
        /// be swapped without a compile error.
        /// </summary>
        public OutgoingResponse(Guid id, ResponseStatus status, int progress, int errorCode, string response, string errorMessage)
        {

            Id = id;
            Status = status;
            Progress = progress;
            Response = response;
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
        }

        public Guid Id { get; }
        public ResponseStatus Status { get; }
        public int Progress { get; }
        public string Response { get; }
        public int ErrorCode { get; }
        public string ErrorMessage { get; }
    }
}
