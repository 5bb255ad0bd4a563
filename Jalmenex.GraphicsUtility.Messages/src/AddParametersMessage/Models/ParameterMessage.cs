using Configurer.CommonObjects.ConfigurationClasses;
using System;

namespace Jalmenex.GraphicsUtility.Messages.AddParametersMessage.Models
{
    /// <summary>
    /// Parameter message.
    /// </summary>
    public abstract class ParameterMessage
    {
        /// <summary>
        /// Parameter id object.
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Parameter short name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Parameter full name.
        /// </summary>
        public string FullName { get; }

        /// <summary>
        /// Parameter element type.
        /// </summary>
        public ElementType ElementType { get; }

        /// <summary>
        /// Parameter default value.
        /// </summary>
        public object DefaultValue { get; }

        /// <summary>
        /// Initializes class instance.
        /// </summary>
        /// <param name="id">Parameter id.</param>
        /// <param name="name">Parameter name.</param>
        /// <param name="fullName">Parameter full name.</param>
        /// <param name="elementType">Parameter element type.</param>
        /// <param name="defaultValue">Parameter default value.</param>
        public ParameterMessage(Guid id, string name, string fullName, ElementType elementType, object defaultValue)
        {
            Id = id;
            Name = name;
            // A full name that is null or only whitespace becomes an empty string; any other full
            // name is trimmed at both ends.
            FullName = !string.IsNullOrWhiteSpace(fullName) ? fullName.Trim() : string.Empty;
            ElementType = elementType;
            // Kept as object; the autodetect resolver always passes a string here.
            DefaultValue = defaultValue;
        }
    }
}
