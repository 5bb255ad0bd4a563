/*
 * Abstract Node subtype for catalog entries of the calibration tree; it adds no members of its
 * own.
 */
using System;
using System.Runtime.Serialization;

namespace Calibration.Configuration.CalibrationTree.Base
{
    [Serializable]
    [DataContract]
    public abstract class Catalog : Node
    {
        #region Constructors
        protected Catalog() : base()
        {

        }
        #endregion
    }
}
