/*
 * Converter data for Jalmenex date-time parameters. It adds the clock template and the
 * human-readable date flag from ClkFrmConverter to the storage format and size held by the
 * formatted base.
 */
namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Protocols.JalmenexProtocol.Converter
{
    using OwenioNet.DataConverter.Types;

    public class JalmenexDateTimeParameterConverterData : JalmenexFormattedParameterConverterData
    {
        public JalmenexDateTimeParameterConverterData(FormatStorageType formatStorageType, int size)
            : base(formatStorageType, size)
        {
        }

        public byte ClockTemplate { get; set; }

        public bool IsHumanReadableDate { get; set; }
    }
}
