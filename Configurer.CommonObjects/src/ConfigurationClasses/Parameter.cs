using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.Options;

namespace Configurer.CommonObjects.ConfigurationClasses
{
    /// <summary>
    /// A device parameter: its value, how it is reached on the device and its attributes.
    /// Setting a value that differs marks the parameter changed and checks the value: its type
    /// must fit <see cref="ParameterType"/>, and it must lie within the minimum and maximum
    /// attributes when they are set. A failed check keeps the value and sets
    /// <see cref="IsValueError"/> and <see cref="ErrorText"/>.
    /// </summary>
    [DataContract(IsReference = true)]
    public class Parameter
    {
        private object _value;
        private ParameterStatus _status;

        public Parameter(string name, ElementType parameterType, object value = null, IParametersCommunication communicationParameters = null, AccessRights accessRights = AccessRights.ReadWrite)
        {
            Id = Guid.NewGuid();
            Name = name;
            FullName = name;
            ParameterType = parameterType;
            CommunicationParameters = communicationParameters;
            AccessRights = accessRights;
            _value = value;
            Validate();
        }

        [DataMember]
        public Guid Id { get; private set; }

        [DataMember]
        public string Name { get; private set; }

        /// <summary>
        /// Name with the path of catalogues the parameter lies in.
        /// </summary>
        [DataMember]
        public string FullName { get; set; }

        [DataMember]
        public ElementType ParameterType { get; private set; }

        [DataMember]
        public AccessRights AccessRights { get; private set; }

        [DataMember]
        public ElementDesiredView DesiredView { get; set; }

        [DataMember]
        public IParametersCommunication CommunicationParameters { get; private set; }

        [DataMember]
        public List<Attribute> Attributes { get; private set; } = new List<Attribute>();

        [DataMember]
        public List<IOption> Options { get; private set; } = new List<IOption>();

        [DataMember]
        public object Value
        {
            get => _value;
            set
            {
                var isChanged = !Equals(_value, value);
                _value = value;
                Validate();
                if (isChanged)
                {
                    IsChanged = true;
                }
            }
        }

        /// <summary>
        /// The value differs from the one last read from or written to the device.
        /// </summary>
        public bool IsChanged { get; set; }

        public bool IsValueError { get; private set; }

        public string ErrorText { get; private set; } = string.Empty;

        public ParameterStatus Status
        {
            get => _status;
            set
            {
                _status = value;
                StatusChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler StatusChanged;

        /// <summary>
        /// Whether the other parameter stands for the same device parameter (not the same value).
        /// </summary>
        public bool ParameterTypeEquality(Parameter parameter)
        {
            return parameter != null
                   && Name == parameter.Name
                   && ParameterType == parameter.ParameterType
                   && AccessRights == parameter.AccessRights
                   && Equals(CommunicationParameters?.Id, parameter.CommunicationParameters?.Id);
        }

        public override string ToString() => FullName;

        private void Validate()
        {
            ErrorText = ValueValidation.GetError(ParameterType, _value, Attributes) ?? string.Empty;
            IsValueError = ErrorText.Length > 0;
        }
    }
}
