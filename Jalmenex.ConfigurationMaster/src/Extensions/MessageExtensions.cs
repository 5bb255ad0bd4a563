using System;

namespace Jalmenex.ConfigurationMaster.Extensions
{
    internal static class MessageExtensions
    {
        /// <summary>
        /// получить следующий id
        /// </summary>
        /// <returns>Id сообщения</returns>
        internal static Guid GetNextMessageId()
        {
            // Ids are random rather than sequential, so their order says nothing about the order
            // of messages.
            return Guid.NewGuid();
        }
    }
}
