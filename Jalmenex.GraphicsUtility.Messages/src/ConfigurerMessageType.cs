namespace Jalmenex.GraphicsUtility.Messages
{
    /// <summary>
    /// Chart application message types.
    /// </summary>
    public enum ConfigurerMessageType
    {
        /// <summary>
        /// Member order fixes the numeric values, so reordering changes any message that carries
        /// them as numbers.
        /// </summary>
        UpdatedDevice,
        RemoveDevice,
        WindowSize,
        Position,
        CloseChart,
        UpdateDeviceConnection,
        Parameters,
    }
}
