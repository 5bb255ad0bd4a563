/*
 * Stands in for the OwenioNet library (device protocol of the file-configuration devices, not
 * served on NuGet): only the value types that the configurator side passes on to the chart
 * program. They carry no protocol logic.
 */
namespace OwenioNet.Types
{
    /// <summary>
    /// Length of a device's network address on the line.
    /// </summary>
    public enum AddressLengthType
    {
        Bits8,
        Bits11
    }
}

namespace OwenioNet.DataConverter.Types
{
    /// <summary>
    /// How a formatted (dotted or clock) value is stored in its bytes; the configurator side only
    /// passes it on.
    /// </summary>
    public enum FormatStorageType
    {
    }

    /// <summary>
    /// Which raw values stand for false and true in a boolean parameter; the configurator side only
    /// passes it on.
    /// </summary>
    public class BoolValue
    {
    }
}
