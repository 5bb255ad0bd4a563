namespace Configurer.CommonObjects.CommunicationClasses
{
    /// <summary>
    /// A service a device link offers, looked up by its type name.
    /// </summary>
    public interface IDeviceService
    {
    }
}
