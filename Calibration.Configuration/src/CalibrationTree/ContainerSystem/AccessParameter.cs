/*
 * Parameter that adds a required AccessCode, read from the "accessCode" key, so the three access
 * integers sit beneath an ordinary parameter.
 */
using Calibration.Configuration.CalibrationTree.Base;
using System;
using System.Runtime.Serialization;

namespace Calibration.Configuration.CalibrationTree.ContainerSystem
{
    [Serializable]
    [DataContract]
    public class AccessParameter : Parameter
    {
        [DataMember(Name = "accessCode", IsRequired = true)]
        public AccessCode AccessCode { get; set; }

        #region Constructors
        public AccessParameter(): base()
        {
           
        }
        #endregion
    }
}
