using System;

namespace Jalmenex.ConfigurationMaster.Messages.Manipulation
{
    /// <summary>
    /// Модель сообщения об остановке манипуляции
    /// </summary>
    internal class StopManipulationMessageDto : MessageBaseDto
    {
        /// <summary>
        /// Carries only the Id and type; it has no payload.
        /// </summary>
        public StopManipulationMessageDto(Guid messageId) : base(messageId, MessageTypeDto.StopManipulation)
        {
        }
    }
}
