namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.DeviceConnection
{
    /// <summary>
    /// Connection type.
    /// </summary>
    public enum ConnectionType
    {
        /// <summary>
        /// Serial connection.
        /// </summary>
        Serial,

        /// <summary>
        /// TCP connection.
        /// </summary>
        Tcp
    }
}
