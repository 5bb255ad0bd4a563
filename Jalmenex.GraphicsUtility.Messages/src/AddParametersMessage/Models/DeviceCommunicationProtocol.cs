namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Models
{
    /// <summary>
    /// Used device communication protocol.
    /// </summary>
    public enum DeviceCommunicationProtocol
    {
        /// <summary>
        /// Modbus protocol.
        /// </summary>
        Modbus,

        /// <summary>
        /// Hart protocol.
        /// </summary>
        Hart,

        /// <summary>
        /// Jalmenex protocol.
        /// </summary>
        Jalmenex,

        /// <summary>
        /// Autodetect protocol.
        /// </summary>
        Autodetect
    }
}
