/*
 * Base tree parameter whose ValueType, DefaultValue and Communication are read from the
 * "valueType", "defValue" and "com" keys. Value and BackupValue have no DataMember, so they stay
 * outside the data contract and hold runtime state only.
 */
using Calibration.Configuration.Communications;
using System;
using System.Runtime.Serialization;

namespace Calibration.Configuration.CalibrationTree.Base
{
    [Serializable]
    [DataContract]
    public class Parameter: Node
    {
        #region Public properties
        [DataMember(Name = "valueType")]
        public string ValueType { get; set; }

        [DataMember(Name = "defValue")]
        public object DefaultValue { get; set; }

        [DataMember(Name = "com")]
        public Communication Communication { get; set; }
        #endregion

        public object BackupValue { get; set; }

        public object Value { get; set; }

        public string DesiredView
        {
            get
            {
                // The match is case-sensitive: a ValueType of "DecimalWithErrorCode" returns that
                // enum name, and any other value, including null, returns an empty string.
                return ValueType == "DecimalWithErrorCode" ? Calibration.Configuration.DataTypes.DesiredView.DecimalWithErrorCode.ToString(): string.Empty;
            }
        }

        #region Constructors
        public Parameter(): base()
        {
        }
        #endregion
    }
}
