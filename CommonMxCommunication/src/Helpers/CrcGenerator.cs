namespace CommonMxCommunication.Helpers
{
    /// <summary>
    /// Table-less CRC-32 over a reflected polynomial.
    /// </summary>
    public static class CrcGenerator
    {
        /// <summary>
        /// With polynomial 0xEDB88320 and initial value 0xFFFFFFFF this is the usual CRC-32 (the
        /// result is inverted at the end).
        /// </summary>
        public static uint Compute(uint polynomial, uint initialValue, byte[] data)
        {
            var crc = initialValue;
            foreach (var b in data)
            {
                crc ^= b;
                for (var bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ polynomial : crc >> 1;
                }
            }

            return ~crc;
        }
    }
}
