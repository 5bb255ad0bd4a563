/*
 * Catalog node carrying three integers read from the "param1", "param2" and "param3" keys, all
 * marked required. AccessParameter holds one of these through its "accessCode" entry.
 */
using Calibration.Configuration.CalibrationTree.Base;
using System;
using System.Runtime.Serialization;

namespace Calibration.Configuration.CalibrationTree.ContainerSystem
{
    [Serializable]
    [DataContract]
    public class AccessCode : Catalog
    {
        #region Public properties 
        [DataMember(Name = "param1", IsRequired = true)]
        public int Param1 { get; set; }

        [DataMember(Name = "param2", IsRequired = true)]
        public int Param2 { get; set; }

        [DataMember(Name = "param3", IsRequired = true)]
        public int Param3 { get; set; }
        #endregion

        #region Constructors
        public AccessCode() : base()
        {

        }
        #endregion
    }
}
