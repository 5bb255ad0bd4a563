/*
 * Shared base for the incoming-message handlers. Each derived handler passes in its one message
 * type, an error event callback and a delegate that sends replies. IsForMessageType lets a caller
 * check whether a message type belongs to this handler.
 */
using Jalmenex.ConfigurationMaster.Interfaces;
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Models.EventArgs;
using System;
using System.Threading.Tasks;

namespace Jalmenex.ConfigurationMaster.Services.MessageHandlers
{
    internal abstract class MessageHandlerBase
    {
        protected readonly Type _type;
        private readonly MessageTypeDto _messageType;
        protected Func<MessageModelBase, Task> _sendMessageFunc;
        protected readonly EventHandler<ConfigurationMasterErrorEventArgs> _onError;

        protected MessageHandlerBase(MessageTypeDto messageType, EventHandler<ConfigurationMasterErrorEventArgs> onError, Func<MessageModelBase, Task> sendMessageFunc)
        {
            // Holds the runtime type of the derived handler rather than MessageHandlerBase, so the
            // handlers' log entries name the concrete class.
            _type = GetType();
            _messageType = messageType;
            _sendMessageFunc = sendMessageFunc;
            _onError = onError;
        }

        public bool IsForMessageType(MessageTypeDto messageType)
        {
            return _messageType.Equals(messageType);
        }
    }
}
