namespace Configurer.CommonObjects.DataValidators
{
    // Validators known to the device serialization (Device.KnownTypes); values are checked by
    // Parameter itself.
    public class NumericValidator<T> { }
    public class BaseStringValidator { }
    public class LinkedValueValidator { }
    public class EnumValidator { }
}
