/*
 * Turns a provider type into a calibration tree provider and passes the device language on to the
 * JSON5 provider it builds.
 */
using System;
using Calibration.Configuration.DataTypes;

namespace Calibration.Configuration
{
    public class CalibrationTreeProviderFactory
    {
        /// <summary>
        /// Only JSON5 is supported; any other provider type throws ArgumentOutOfRangeException.
        /// </summary>
        public ICalibrationTreeProvider GetInstance(ProviderType providerType, string deviceLanguage)
        {
            switch (providerType)
            {
                case ProviderType.JSON5:
                    // The provider keeps the device language and uses it later when it localizes
                    // node values.
                    return new CalibrationTreeProviderJson5(deviceLanguage);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
