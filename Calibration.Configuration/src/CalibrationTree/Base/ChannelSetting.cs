/*
 * Abstract Parameter subtype that adds a required Type string, read from the "type" key, which
 * channel settings such as SignalSetting share.
 */
using System;
using System.Runtime.Serialization;

namespace Calibration.Configuration.CalibrationTree.Base
{
    [Serializable]
    [DataContract]
    public abstract class ChannelSetting : Parameter
    {
        [DataMember(Name = "type", IsRequired = true)]
        public string Type { get; set; }


        #region Constructors
        protected ChannelSetting() : base()
        {
        }
        #endregion
    }
}
