namespace FenleLix.Brand.Properties
{
    /// <summary>
    /// Brand texts.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Name of the protocol of devices described by a configuration file.
        /// </summary>
        public static string FileConfigurationProtocolName => "File configuration";
    }
}
