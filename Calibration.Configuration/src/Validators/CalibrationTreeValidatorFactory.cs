/*
 * Maps a protocol name to its calibration tree validator; both supported names share one validator
 * type.
 */
namespace Calibration.Configuration.Validators
{
	using System;

	using CalibrationUtilityTool.Localization.Properties;

	/// <summary>
	/// Создание экземпляров валидаторов калибровочного дерева для различных протоколов
	/// </summary>
	public class CalibrationTreeValidatorFactory
	{
		public static ICalibrationTreeValidator GetInstance(string protocolName)
		{
			// Uses an exact, case-sensitive match; any other name, including null, throws
			// ArgumentOutOfRangeException.
			if (protocolName == "Auto Detection Protocol" || protocolName == "Modbus")
			{
				// Creates a new instance on each call.
				return new CalibrationTreeValidator();
			}

			throw new ArgumentOutOfRangeException
				(nameof(protocolName), protocolName, string.Format(Resources.UnsupportedProtocolError, protocolName));
		}
	}
}
