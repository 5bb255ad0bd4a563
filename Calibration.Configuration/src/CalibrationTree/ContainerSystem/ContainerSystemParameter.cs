/*
 * Parameter that implements IAccessRule through a required Type read from "type". It also links a
 * required AccessParameter read from "accessParam", which forms the chain parameter, access
 * parameter, access code.
 */
using Calibration.Configuration.CalibrationTree.Base;
using System;
using System.Runtime.Serialization;

namespace Calibration.Configuration.CalibrationTree.ContainerSystem
{
    [Serializable]
    [DataContract]
    public class ContainerSystemParameter : Parameter, IAccessRule
    {
        [DataMember(Name = "type", IsRequired = true)]
        public string Type { get; set; }

        [DataMember(Name = "accessParam", IsRequired = true)]
        public AccessParameter AccessParameter { get; set; }

        #region Constructors
        public ContainerSystemParameter(): base()
        {
            
        }
        #endregion

    }
}
