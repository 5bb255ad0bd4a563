namespace Configurer.CommonObjects.ConfigurationClasses
{
    /// <summary>
    /// What the configurator may do with a parameter on the device.
    /// </summary>
    public enum AccessRights
    {
        None,
        Read,
        ReadWrite
    }
}
