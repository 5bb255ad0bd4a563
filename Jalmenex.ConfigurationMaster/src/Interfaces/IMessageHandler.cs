/*
 * Contract for handlers that each claim message types through IsForMessageType and then process a
 * received message against the given device accessor.
 */
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Models;
using Jalmenex.ConfigurationMaster.Models.EventArgs;
using System.Xml.Serialization;

namespace Jalmenex.ConfigurationMaster.Interfaces
{
    internal interface IMessageHandler
    {
        bool IsForMessageType(MessageTypeDto messageType);
        void Handle(IDeviceAccessor deviceAccessor, ConfigurationMasterMessageReceivedEventArgs e);
    }
}
