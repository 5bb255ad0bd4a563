/*
 * Catalog describing one set of inputs for calibration: registers, a channel block, sensors and
 * points, all marked required. Name, the channel name and the sensor texts are not read from the
 * data. Localize fills them from the ValueLinker after loading and leaves Registers and Points as
 * they were read.
 */
using Calibration.Configuration.CalibrationTree.Base;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Calibration.Configuration.CalibrationTree.PointsInputsCalibration
{
    [Serializable]
    [DataContract]
    public class PointsInputs: Catalog, INodeWithLocalizableProperty
    {
        [DataMember(Name = "name", IsRequired = true)]
        public string LinkedName { get; set; }

        [IgnoreDataMember]
        public string Name { get; private set; }

        [DataMember(Name = "registers", IsRequired = true)]
        public List<Register> Registers { get; set; }

        [DataMember(Name = "channels", IsRequired = true)]
        public ChannelCollection Channel { get; set; }

        [DataMember(Name = "sensors", IsRequired = true)]
        public List<SensorEquipment> Sensors { get; set; }

        [DataMember(Name = "points", IsRequired = true)]
        public List<SensorPoint> Points { get; set; }

        public void Localize(ValueLinker valueLinker)
        {
            Name = valueLinker.GetName(LinkedName);
            // The null-conditional calls skip a missing channel block or sensor list instead of
            // throwing.
            Channel?.SetLocalized(valueLinker);
            Sensors?.ForEach(sensor => sensor.SetLocalized(valueLinker));
        }
    }
}
