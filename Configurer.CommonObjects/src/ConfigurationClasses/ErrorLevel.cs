namespace Configurer.CommonObjects.ConfigurationClasses
{
    /// <summary>
    /// Severity of a parameter error (a known type of the device serialization).
    /// </summary>
    public enum ErrorLevel
    {
        Warning,
        Error
    }

    /// <summary>
    /// Register that several attributes share (a known type of the device serialization).
    /// </summary>
    public class AttributeSharedRegister
    {
    }
}
