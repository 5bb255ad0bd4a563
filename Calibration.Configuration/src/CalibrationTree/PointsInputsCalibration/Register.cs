/*
 * Parameter whose Type string is read from the "value" key, not from "type".
 */
using Calibration.Configuration.CalibrationTree.Base;
using System;
using System.Runtime.Serialization;

namespace Calibration.Configuration.CalibrationTree.PointsInputsCalibration
{
    [Serializable]
    [DataContract]
    public class Register : Parameter
    {
        [DataMember(Name = "value", IsRequired = true)]
        public string Type { get; set; }
    }
}
