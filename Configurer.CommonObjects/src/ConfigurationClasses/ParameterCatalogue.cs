using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Configurer.CommonObjects.ConfigurationClasses
{
    /// <summary>
    /// A node of the device's parameter tree: its parameters and sub-catalogues.
    /// </summary>
    [DataContract(IsReference = true)]
    public class ParameterCatalogue
    {
        public ParameterCatalogue(string name, Guid? id = null)
        {
            Name = name;
            Id = id ?? Guid.NewGuid();
        }

        /// <summary>
        /// A new catalogue without parameters, for a device without a tree.
        /// </summary>
        public static ParameterCatalogue Empty => new ParameterCatalogue(string.Empty, Guid.Empty);

        [DataMember]
        public Guid Id { get; private set; }

        [DataMember]
        public string Name { get; private set; }

        [DataMember]
        public IList<Parameter> Parameters { get; private set; } = new List<Parameter>();

        [DataMember]
        public IList<ParameterCatalogue> SubCatalogues { get; private set; } = new List<ParameterCatalogue>();
    }
}
