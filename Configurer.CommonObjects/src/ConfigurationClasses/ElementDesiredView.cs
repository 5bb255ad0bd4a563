namespace Configurer.CommonObjects.ConfigurationClasses
{
    /// <summary>
    /// How a parameter's value should be shown.
    /// </summary>
    public enum ElementDesiredView
    {
        None,

        /// <summary>
        /// A formatted number that may carry an error code instead of a value.
        /// </summary>
        FormattedWithEC
    }
}
