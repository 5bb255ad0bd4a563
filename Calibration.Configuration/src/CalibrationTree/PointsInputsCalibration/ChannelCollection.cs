/*
 * Channel block holding a required list of integer values and a link name. SetLocalized turns the
 * link name into ChannelName, which is excluded from the data contract.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Calibration.Configuration.CalibrationTree.PointsInputsCalibration
{
    [Serializable]
    [DataContract]
    public class ChannelCollection
    {
        [DataMember(Name = "name", IsRequired = true)]
        protected string LinkedName { get; set; }

        [IgnoreDataMember]
        public string ChannelName { get; private set; }

        [DataMember(Name = "values", IsRequired = true)]
        public List<int> Values { get; set; }

        public void SetLocalized(ValueLinker valueLinker)
        {
            // This is the only place ChannelName is set, so it stays null until this method is
            // called.
            ChannelName = valueLinker.GetName(LinkedName);
        }
    }
}
