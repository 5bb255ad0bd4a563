namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.DeviceConnection
{
    /// <summary>
    /// Device connection.
    /// </summary>
    public abstract class Connection
    {
        /// <summary>
        /// Device connection type.
        /// </summary>
        public ConnectionType ConnectionType { get; set; }
    }
}
