namespace Configurer.CommonObjects.CommunicationClasses
{
    /// <summary>
    /// Whether the device answering at the address is the connected one.
    /// </summary>
    public enum DeviceOnlineStatus
    {
        Connected,
        Offline,
        AnotherDeviceByMThroughGateway,
        AnotherDeviceByMThroughNetwork
    }
}
