/*
 * Abstract root of the node hierarchy; Catalog, Parameter and SensorEquipment derive from it, and
 * it holds no data.
 */
using System;
using System.Runtime.Serialization;

namespace Calibration.Configuration.CalibrationTree.Base
{
    [Serializable]
    [DataContract]
    public abstract class Node
    {
        #region Constructors
        protected Node()
        {
        }
        #endregion
    }
}
