/*
 * Resolves the device parameter's resource key through the ValueLinker when ParameterValue is
 * read.
 */
using Calibration.Configuration.CalibrationTree.Base;

namespace Calibration.Configuration.CalibrationTree
{
	public sealed class DeviceParameterLocalized : DeviceParameter
	{
		private readonly ValueLinker _valueLinker;

		public DeviceParameterLocalized(DeviceParameter deviceParameter, ValueLinker valueLinker) : base(deviceParameter)
		{
			_valueLinker = valueLinker;
		}

		/// <summary>
		/// The result is not cached, so each read calls GetName again.
		/// </summary>
		public override string ParameterValue => _valueLinker.GetName(LinkedValue);
	}
}
