/*
 * Turns StopCalibration message content into a DTO, giving the deserializer this resolver's own
 * list of value resolvers for the typed values in the message.
 */
using Jalmenex.ConfigurationMaster.Extensions.Json.Calibration;
using Jalmenex.ConfigurationMaster.Messages;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values;
using System.Collections.Generic;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.In.Calibration
{
    internal class StopCalibrationMessageResolver : InMessageResolverBase, IInMessageResolver
    {
        /// <summary>
        /// Built once for each resolver instance and passed to every GetMessage call; it holds six
        /// resolvers, from the DateTime one to the Ulong one.
        /// </summary>
        private readonly IEnumerable<IValueMessageResolver> _valueResolvers = new List<IValueMessageResolver>
            {
                new DateTimeValueMessageResolver(),
                new EnumValueMessageResolver(),
                new FloatValueMessageResolver(),
                new LongValueMessageResolver(),
                new StringValueMessageResolver(),
                new UlongValueMessageResolver()
            };

        internal StopCalibrationMessageResolver() : base(MessageTypeDto.StopCalibration) { }

        public MessageBaseDto GetMessage(string messageContent)
        {
            return messageContent.DeserializeStopCalibrationMessage(_valueResolvers);
        }
    }
}
