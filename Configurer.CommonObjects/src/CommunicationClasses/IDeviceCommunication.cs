using System.Collections.Generic;
using System.Threading.Tasks;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ProjectClasses;

namespace Configurer.CommonObjects.CommunicationClasses
{
    /// <summary>
    /// The link to one device over one protocol.
    /// </summary>
    public interface IDeviceCommunication
    {
        /// <summary>
        /// The device this link belongs to.
        /// </summary>
        Device CurrentDevice { get; set; }

        string Address { get; }

        string ProtocolName { get; }

        /// <summary>
        /// Firmware version of the device, such as "1.2.3".
        /// </summary>
        string Version { get; }

        ICommunicationSettings GetCommunicationSettings();

        /// <summary>
        /// Reads the parameters from the device into their values.
        /// </summary>
        Task<ReadWriteResult> UpdateParameters(IEnumerable<Parameter> parameters);

        /// <summary>
        /// Writes the parameters' values to the device.
        /// </summary>
        Task<ReadWriteResult> WriteParameters(IEnumerable<Parameter> parameters);

        /// <summary>
        /// Reads the device's values of the parameters without changing them.
        /// </summary>
        Task<Dictionary<Parameter, object>> ReadParametersValues(IEnumerable<Parameter> parameters);

        Task<ReadWriteResult> UpdateAttributes(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parametersWithAttributes);

        Task<ReadWriteResult> WriteAttributes(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parametersWithAttributes);

        Task<Dictionary<Attribute, object>> ReadAttributesValues(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parametersWithAttributes);

        /// <summary>
        /// A service of this link, such as <see cref="Services.IPasswordService"/>.
        /// </summary>
        T GetService<T>() where T : class;
    }
}
