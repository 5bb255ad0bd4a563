using System;
using System.Collections.Generic;

namespace Jalmenex.ConfigurationMaster.Messages
{
    /// <summary>
    /// Модель входящего сообщения открытия графика прибора
    /// </summary>
    internal class OpenChartMessageDto : MessageBaseDto
    {
        /// <summary>
        /// Список Id параметров
        /// </summary>
        public HashSet<Guid> ParameterIds { get; set; } = new HashSet<Guid>();

        /// <summary>
        /// Конструктор 
        /// </summary>
        /// <param name="parameterIds">Список Id параметров</param>
        /// <param name="messageId">Id сообщения</param>
        public OpenChartMessageDto(HashSet<Guid> parameterIds, Guid messageId) : base(messageId, MessageTypeDto.OpenChart)
        {
            // The property initializer is overwritten here, so passing null leaves ParameterIds
            // null. A HashSet drops duplicate Ids.
            ParameterIds = parameterIds;
        }
    }
}
