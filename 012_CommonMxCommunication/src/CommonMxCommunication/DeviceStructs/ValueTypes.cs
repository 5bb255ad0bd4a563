/*
 * Lists the kinds of value a device parameter can hold; Enum changes how ParameterCommunication
 * sizes it.
 */
namespace CommonMxCommunication.DeviceStructs
{
    public enum ValueTypes
    {
        Float = 0,
        FixPointFloat,
        Unsigned,
        Signed,
        Enum,
        DateTime,
        Date,
        Time,
        String,
        Stream
    }
}
