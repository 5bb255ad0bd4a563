/*
 * Holds the message-type-to-handler map that the communication service uses to find a handler for
 * each incoming message; it stores the caller's dictionary instance.
 */
using System.Collections.Generic;
using ConfigurationMaster.Model.Communication;

namespace ConfigurationMaster.ConfigurerIntegration
{
    public class ListenChannelSettings
    {
        public ListenChannelSettings(Dictionary<MessageType, EventHandler<MessageModelBase>> handlers)
        {
            Handlers = handlers;
        }

        public Dictionary<MessageType, EventHandler<MessageModelBase>> Handlers { get; }

        internal void AddHandler(MessageType key, EventHandler<MessageModelBase> handler)
        {
            // Dictionary.Add throws on a duplicate type, so each message type maps to exactly one
            // handler.
            Handlers.Add(key, handler);
        }
    }
}
