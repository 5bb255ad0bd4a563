namespace Calibration.Configuration.Validators
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;

	using CalibrationTree;
	using CalibrationTree.PointsInputsCalibration;

	using CalibrationUtilityTool.Config.Logging;
	using CalibrationUtilityTool.Localization.Properties;

	/// <summary>
	/// Обеспечивает проверки дерева калибровки: непротиворечивость количеств калибровочных точек и коэффициентов,
	/// определение границ при калибровке входов типа AinH, состав регистров калибровочных точек и привязку точек к датчикам.
	/// </summary>
	public class CalibrationTreeValidator : ICalibrationTreeValidator
	{
		/// <summary>
		/// Runs every check even after one fails, so the log lists all problems in one pass; the
		/// result is false if any check fails.
		/// </summary>
		public bool IsValid(CalibrationTree calibrationTree)
		{
			var isValid = true;

			if (!ValidatePointsAndCoefficientsCount(calibrationTree))
			{
				isValid = false;
			}

			// Inputs may be absent; only then is the limits check skipped, while outputs never get
			// a limits check.
			if (calibrationTree.Inputs != null && !ValidateScaleAndLimitsForInputs(calibrationTree.Inputs))
			{
				isValid = false;
			}

			var pointsInputs = calibrationTree.PointsInputs;
			// Register and binding checks apply only when the tree has a points_inputs section.
			if (pointsInputs != null)
			{
				if (!ValidateRegisters(pointsInputs.Registers))
				{
					isValid = false;
				}

				if (!ValidatePointToSensorBinding(pointsInputs.Sensors, pointsInputs.Points))
				{
					isValid = false;
				}
			}

			return isValid;
		}

		/// <summary>
		/// Метод проверки на непротиворечивость количеств калибровочных точек и коэффициентов в дереве калибровки.
		/// </summary>
		/// <param name="calibrationTree">Дерево калибровки, подлежащее проверке на непротиворечивость.</param>
		private bool ValidatePointsAndCoefficientsCount(CalibrationTree calibrationTree)
		{
			// A missing Inputs or Outputs section counts as valid, so a tree with neither passes
			// this check.
			bool isInputValid = true, isOutputValid = true;

			if (calibrationTree.Inputs != null)
			{
				isInputValid = ValidatePointsAndCoefficientsCountForInputs(calibrationTree.Inputs);
			}

			if (calibrationTree.Outputs != null)
			{
				isOutputValid = ValidatePointsAndCoefficientsCountForOutputs(calibrationTree.Outputs);
			}

			return isInputValid && isOutputValid;
		}

		/// <summary>
		/// Метод проверки на непротиворечивость количеств калибровочных точек и коэффициентов в дереве калибровки для входов.
		/// </summary>
		/// <param name="inputs">Настраиваемые входы</param>
		private bool ValidatePointsAndCoefficientsCountForInputs(InOutputs inputs)
		{
			var isValid = true;

			// Every channel must have exactly as many coefficients as points; each mismatching
			// channel is logged, not just the first.
			foreach (var sensor in inputs.Sensors)
			{
				foreach (var someChannel in sensor.Channels.Where(channel =>
					(channel.CalibrationAlgorithm.CalibrationCoefficients.Count != channel.CalibrationAlgorithm.CalibrationPoints.Count)))
				{
					isValid = false;
					JalmenexLogging.LogErrorMessage(GetType(), MethodBase.GetCurrentMethod().Name, string.Empty,
						string.Format(Resources.ConfigurationProtocol_CalibrationTreeCountsError, someChannel.ChannelName.FullName, sensor.FullName, Resources.Inputs),
						string.Empty);
				}
			}

			return isValid;
		}

		/// <summary>
		/// Метод проверки на непротиворечивость количеств калибровочных точек и коэффициентов в дереве калибровки для выходов.
		/// </summary>
		/// <param name="outputs">Настраиваемые выходы</param>
		private bool ValidatePointsAndCoefficientsCountForOutputs(InOutputs outputs)
		{
			var isValid = true;

			// Same count rule as for inputs; only the section name passed to the log message
			// differs.
			foreach (var sensor in outputs.Sensors)
			{
				foreach (var someChannel in sensor.Channels.Where(channel =>
					(channel.CalibrationAlgorithm.CalibrationCoefficients.Count != channel.CalibrationAlgorithm.CalibrationPoints.Count)))
				{
					isValid = false;
					JalmenexLogging.LogErrorMessage(GetType(), MethodBase.GetCurrentMethod().Name, string.Empty,
						string.Format(Resources.ConfigurationProtocol_CalibrationTreeCountsError, someChannel.ChannelName.FullName, sensor.FullName, Resources.Outputs),
						string.Empty);
				}
			}

			return isValid;
		}

		/// <summary>
		/// Метод проверки наличия в дереве калибровочных границ при калибровке входов типа AinH.
		/// </summary>
		/// <param name="inputs">Входы, подлежащие проверке.</param>
		private bool ValidateScaleAndLimitsForInputs(InOutputs inputs)
		{
			var isValid = true;

			foreach (var sensor in inputs.Sensors)
			{
				foreach (var channel in sensor.Channels)
				{
					if (channel.Settings != null)
					{
						// The setting type must be exactly AinH; a subclass of AinH would not
						// match this comparison.
						if (channel.Settings.Any(setting => setting.GetType() == typeof(AinH)))
						{
							// Limits are checked on the sensor, not the channel, so a sensor with
							// several AinH channels is logged once per such channel.
							if (sensor.LowLimit == null || sensor.MaxLimit == null)
							{
								isValid = false;
								JalmenexLogging.LogErrorMessage(GetType(), MethodBase.GetCurrentMethod().Name, string.Empty,
									string.Format(Resources.ConfigurationProtocol_CalibrationTreeLimitsError, sensor.FullName),
									string.Empty);
							}
						}
					}
				}
			}

			return isValid;
		}

		private bool ValidateRegisters(IReadOnlyCollection<Register> registers)
		{
			// Exactly two registers are required, one of type "channel" and one of type "point";
			// type names compare case-sensitively.
			if (registers.Count != 2)
			{
				return false;
			}

			return registers.Any(x => x.Type == "channel") && registers.Any(x => x.Type == "point");
		}

		private bool ValidatePointToSensorBinding(
			IReadOnlyCollection<SensorEquipment> sensors,
			IReadOnlyCollection<SensorPoint> points)
		{
			var type = GetType();
			// Each distinct sensor name used by a point must match exactly one sensor; sensors no
			// point refers to are not checked.
			var sensorNames = points.Select(x => x.Sensor).Distinct();

			foreach (var sensorName in sensorNames)
			{
				var count = sensors.Count(x => x.Name == sensorName);

				if (count < 1)
				{
					JalmenexLogging.LogErrorMessage(type, MethodBase.GetCurrentMethod().Name, string.Empty,
						string.Format(Resources.MissingSensorForPointError, sensorName),
						string.Empty);
					// Stops at the first missing or repeated sensor, so later binding errors are
					// not logged.
					return false;
				}

				if (count > 1)
				{
					JalmenexLogging.LogErrorMessage(type, MethodBase.GetCurrentMethod().Name, string.Empty,
						string.Format(Resources.RepeatingSensorError, sensorName),
						string.Empty);
					return false;
				}
			}

			return true;
		}
	}
}
