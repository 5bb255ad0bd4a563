namespace Communication.HartLite
{
    /// <summary>
    /// Polling address of a HART device on the loop.
    /// </summary>
    public class ShortAddress
    {
        public ShortAddress(byte address)
        {
            Address = address;
        }

        public byte Address { get; }
    }

    /// <summary>
    /// Unique address of a HART device: its five address bytes.
    /// </summary>
    public class LongAddress
    {
        public LongAddress(byte[] address)
        {
            Address = address;
        }

        public byte[] Address { get; }
    }
}
