/*
 * Wraps a copied InOutputs so that Name resolves its resource key through the ValueLinker on every
 * read; the sensor list is shared with the source.
 */
using Calibration.Configuration.CalibrationTree.Base;

namespace Calibration.Configuration.CalibrationTree
{
	public sealed class InOutputsLocalized : InOutputs
	{
		private readonly ValueLinker _valueLinker;

		public InOutputsLocalized(InOutputs inOutputs, ValueLinker valueLinker) : base(inOutputs)
		{
			_valueLinker = valueLinker;
		}

		public override string Name => _valueLinker.GetName(LinkedName);
	}
}
