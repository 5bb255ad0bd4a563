/*
 * Sensor description node. Four link strings read from the data (equipment, full equipment, full
 * name and unit) each map to an ignored display property, which SetLocalized fills through
 * ValueLinker.GetName. Name is used as read. The display properties have private setters, so
 * SetLocalized is their only writer, and they stay null before it runs.
 */
using Calibration.Configuration.CalibrationTree.Base;
using System;
using System.Runtime.Serialization;

namespace Calibration.Configuration.CalibrationTree.PointsInputsCalibration
{
    [Serializable]
    [DataContract]
    public class SensorEquipment : Node
    {
        [DataMember(Name = "equipment", IsRequired = true)]
        public string LinkedEquipment { get; set; }

        [IgnoreDataMember]
        public string EquipmentValue { get; private set; }

        [DataMember(Name = "full_equipment", IsRequired = true)]
        public string LinkedFullNameEquipment { get; set; }

        [IgnoreDataMember]
        public string FullNameEquipmentValue { get; private set; }

        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; set; }

        [DataMember(Name = "fullName", IsRequired = true)]
        public string LinkedFullName { get; set; }

        [IgnoreDataMember]
        public string FullNameValue { get; private set; }

        [DataMember(Name = "unit", IsRequired = true)]
        public string LinkedUnit { get; set; }

        [IgnoreDataMember]
        public string UnitValue { get; private set; }

        public void SetLocalized(ValueLinker valueLinker)
        {
            // Each link resolves on its own, so the order of these four assignments does not
            // matter.
            EquipmentValue = valueLinker.GetName(LinkedEquipment);
            FullNameEquipmentValue = valueLinker.GetName(LinkedFullNameEquipment);
            FullNameValue = valueLinker.GetName(LinkedFullName);
            UnitValue = valueLinker.GetName(LinkedUnit);
        }
    }
}
