namespace Configurer.CommonObjects.ConfigurationClasses
{
    /// <summary>
    /// Mark on a parameter that differs from the device; null means it matches.
    /// </summary>
    public abstract class ParameterStatus
    {
    }

    /// <summary>
    /// The last read or write of the parameter failed.
    /// </summary>
    public class ErrorStatus : ParameterStatus
    {
    }

    /// <summary>
    /// The parameter holds a value not yet written to the device.
    /// </summary>
    public class EditedStatus : ParameterStatus
    {
    }
}
