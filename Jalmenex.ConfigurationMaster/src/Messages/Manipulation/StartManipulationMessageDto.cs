/*
 * Message model for starting a manipulation; it carries only an id and a fixed type.
 */
using System;

namespace Jalmenex.ConfigurationMaster.Messages.Manipulation
{
    /// <summary>
    /// Модель запуска процесса манипуляциии
    /// </summary>
    internal class StartManipulationMessageDto : MessageBaseDto
    {
        /// <summary>
        /// The type is always StartManipulation; the caller supplies the id.
        /// </summary>
        public StartManipulationMessageDto(Guid messageId) : base(messageId, MessageTypeDto.StartManipulation)
        {
        }
    }
}
