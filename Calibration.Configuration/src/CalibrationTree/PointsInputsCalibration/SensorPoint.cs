/*
 * Calibration point record that does not derive from Node: an integer Code and Name, a
 * SensorPointType read from "group", and image and sensor strings. PointsInputs.Localize does not
 * touch it.
 */
using System;
using System.Runtime.Serialization;

namespace Calibration.Configuration.CalibrationTree.PointsInputsCalibration
{
    [Serializable]
    [DataContract]
    public class SensorPoint
    {
        [DataMember(Name = "code", IsRequired = true)]
        public int Code { get; set; }

        [DataMember(Name = "name", IsRequired = true)]
        public int Name { get; set; }

        [DataMember(Name = "group", IsRequired = true)]
        public SensorPointType Type { get; set; }

        [DataMember(Name = "image", IsRequired = true)]
        public string Image { get; set; }

        [DataMember(Name = "sensor", IsRequired = true)]
        public string Sensor { get; set; }
    }
}
