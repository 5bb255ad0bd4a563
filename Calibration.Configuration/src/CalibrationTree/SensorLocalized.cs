/*
 * Wraps a copied Sensor so that FullName and Unit resolve their resource keys through the
 * ValueLinker on each read; the channel list and schemes are shared with the source.
 */
using Calibration.Configuration.CalibrationTree.Base;

namespace Calibration.Configuration.CalibrationTree
{
	public sealed class SensorLocalized : Sensor
	{
		private readonly ValueLinker _valueLinker;

		public SensorLocalized(Sensor sensor, ValueLinker valueLinker) : base(sensor)
		{
			_valueLinker = valueLinker;
		}

		public override string FullName => _valueLinker.GetName(LinkedFullName);

		public override string Unit => _valueLinker.GetName(LinkedUnit);
	}
}
