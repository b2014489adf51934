/*
 * A read-only record holding an id, type, target and content. Unlike the request types, the id
 * comes from the caller rather than being generated here.
 */
using System;

namespace DordeVik.BrowserProcess.WinForms
{
    public class Message
    {
        public Message(Guid id, string messageType, string messageTarget, string messageContent) 
        {
            Id = id;
            MessageType = messageType;
            MessageTarget =  messageTarget;
            MessageContent = messageContent;
        }

        public Guid Id { get; }
        public string MessageType { get; }
        public string MessageTarget { get; }
        public string MessageContent { get; }
    }
}
