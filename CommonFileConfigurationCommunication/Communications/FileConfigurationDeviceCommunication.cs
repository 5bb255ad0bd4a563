/*
 * Abstract base of the per-protocol links to a device described by a configuration file. Of the
 * IDeviceCommunication members it implements only the settable CurrentDevice and leaves every
 * other one to the HART, Modbus and Jalmenex links. Reads and writes return tasks, so callers
 * await them. Attribute calls take the parameters that carry those attributes alongside the
 * attributes themselves.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ProjectClasses;

namespace CommonFileConfigurationCommunication.Communications
{
    /// <summary>
    /// A link to a device described by a configuration file. The link of each protocol reads and
    /// writes the device and tells where it connects.
    /// </summary>
    public abstract class FileConfigurationDeviceCommunication : IDeviceCommunication
    {
        /// <summary>
        /// Nothing here assigns it, so it stays null until a caller sets it.
        /// </summary>
        public Device CurrentDevice { get; set; }

        public abstract string Address { get; }

        public abstract string ProtocolName { get; }

        public abstract string Version { get; }

        public abstract ICommunicationSettings GetCommunicationSettings();

        public abstract Task<ReadWriteResult> UpdateParameters(IEnumerable<Parameter> parameters);

        public abstract Task<ReadWriteResult> WriteParameters(IEnumerable<Parameter> parameters);

        /// <summary>
        /// Unlike Update and Write, it returns the values read, keyed by parameter, and not a
        /// ReadWriteResult.
        /// </summary>
        public abstract Task<Dictionary<Parameter, object>> ReadParametersValues(IEnumerable<Parameter> parameters);

        public abstract Task<ReadWriteResult> UpdateAttributes(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parametersWithAttributes);

        public abstract Task<ReadWriteResult> WriteAttributes(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parametersWithAttributes);

        public abstract Task<Dictionary<Attribute, object>> ReadAttributesValues(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parametersWithAttributes);

        /// <summary>
        /// Looks a service up by its type; what a link returns when it has no such service is left
        /// to each protocol's link.
        /// </summary>
        public abstract T GetService<T>() where T : class;
    }
}
