/*
 * Concrete ChannelSetting with no members of its own, so only the inherited Parameter data and
 * Type apply.
 */
using Calibration.Configuration.CalibrationTree.Base;
using System;
using System.Runtime.Serialization;

namespace Calibration.Configuration.CalibrationTree
{
    [Serializable]
    [DataContract]
    public class SignalSetting : ChannelSetting
    {
        #region Constructors
        public SignalSetting()
            : base()
        {

        }
        #endregion
    }
}
