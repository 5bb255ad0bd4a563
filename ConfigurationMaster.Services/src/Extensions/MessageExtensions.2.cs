/*
 * Supplies a fresh random Guid as a message identifier on every call.
 */
using System;
using ConfigurationMaster.Model.Communication;

namespace ConfigurationMaster.Services.Extensions
{
    public static class MessageExtensions
    {
        public static Guid GetNewMessageId()
        {
            return Guid.NewGuid();
        }
    }
}
