using System.Runtime.Serialization;
using Configurer.CommonObjects.CommunicationClasses;

namespace Configurer.CommonObjects.ConfigurationClasses
{
    /// <summary>
    /// A property of a parameter (minimum, maximum, default value, unit...), read from and written
    /// to the device like a parameter. A value that differs marks it changed; a value whose type
    /// does not fit <see cref="AttributeType"/> sets <see cref="IsValueError"/>.
    /// </summary>
    [DataContract(IsReference = true)]
    public class Attribute
    {
        private object _value;

        public Attribute(Parameter parentParameter, string name, ElementType attributeType, object value, IParametersCommunication communicationParameters = null, AccessRights accessRights = AccessRights.Read)
        {
            ParentParameter = parentParameter;
            Name = name;
            AttributeType = attributeType;
            CommunicationParameters = communicationParameters;
            AccessRights = accessRights;
            _value = value;
            IsValueError = ValueValidation.GetError(attributeType, value, null) != null;
        }

        [DataMember]
        public string Name { get; private set; }

        [DataMember]
        public ElementType AttributeType { get; private set; }

        [DataMember]
        public AccessRights AccessRights { get; private set; }

        [DataMember]
        public IParametersCommunication CommunicationParameters { get; private set; }

        [DataMember]
        public Parameter ParentParameter { get; private set; }

        [DataMember]
        public object Value
        {
            get => _value;
            set
            {
                if (!Equals(_value, value))
                {
                    IsChanged = true;
                }

                _value = value;
                IsValueError = ValueValidation.GetError(AttributeType, value, null) != null;
            }
        }

        public bool IsChanged { get; set; }

        public bool IsValueError { get; private set; }
    }
}
