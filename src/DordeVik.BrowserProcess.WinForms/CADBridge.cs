/*
 * Relays requests from page script to the CAD host and routes the host's answers back to the
 * page's callbacks. SendRequest files the page's callbacks under a fresh message Id and writes one
 * JSON line to the output. Answer later looks that Id up, rebuilds the response from the message
 * content and calls the progress, success or failure callback, so both methods share the
 * open-request table.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using CefSharp;
using DordeVik.BrowserProcess.Status;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace DordeVik.BrowserProcess.WinForms
{
    public class CADBridge
    {
        private readonly TextWriter output;
        /// <summary>
        /// Keyed by the Id written in the outgoing message; an entry stays through any number of
        /// progress answers and leaves on success or failure.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, IncomingRequest> openRequests = new ConcurrentDictionary<Guid, IncomingRequest>();

        public CADBridge(TextWriter output)
        {
            this.output = output;
        }

        public void SendRequest(string request, IJavascriptCallback onSuccess, IJavascriptCallback onFailure, IJavascriptCallback onProgress)
        {
            IncomingRequest incomingRequest = new IncomingRequest(request, onSuccess, onFailure, onProgress);
            OutgoingRequest outgoingRequest = new OutgoingRequest(incomingRequest.Request);
            openRequests[outgoingRequest.Id] = incomingRequest;
            output.WriteLine(JsonConvert.SerializeObject(new Message(outgoingRequest.Id, "Request", "CAD", outgoingRequest.Request)));
        }

        internal void Answer(Message message)
        {
            // Answers for unknown or already finished Ids, such as a failure after a success, are
            // dropped without error.
            if (!openRequests.TryGetValue(message.Id, out IncomingRequest request))
            {
                return;
            }
            // The Id and MessageType live on the envelope, not in the content, so they are copied
            // in before the whole object is converted to IncomingResponse.
            JObject content = JObject.Parse(message.MessageContent);
            content["Id"] = message.Id;
            content["MessageType"] = message.MessageType;
            IncomingResponse response = content.ToObject<IncomingResponse>();
            string outgoingResponse = JsonConvert.SerializeObject(new OutgoingResponse(request.Id, response.Status, response.Progress, response.ErrorCode, response.Response, response.ErrorMessage), new StringEnumConverter());
            switch (response.Status)
            {
                case ResponseStatus.Progress:
                    request.OnProgress.ExecuteAsync(outgoingResponse);
                    break;
                case ResponseStatus.Success:
                    openRequests.TryRemove(message.Id, out _);
                    request.OnSuccess.ExecuteAsync(outgoingResponse);
                    break;
                case ResponseStatus.Failure:
                    openRequests.TryRemove(message.Id, out _);
                    request.OnFailure.ExecuteAsync(outgoingResponse);
                    break;
            }
        }
    }
}
