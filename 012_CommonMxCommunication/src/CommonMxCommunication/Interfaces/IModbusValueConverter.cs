/*
 * Converts one parameter value between raw device bytes and an object, merges bytes into a
 * previous value, and names the type.
 */
namespace CommonMxCommunication.Interfaces
{
    public interface IModbusValueConverter
    {
        object Convert(byte[] rawValue);
        byte[] ConvertBack(object value);
        object Update(byte[] rawValue, object oldValue);

        string ValueType { get; }
    }
}
