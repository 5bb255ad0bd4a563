/*
 * Wraps a copied ComplexName so its displayed name is resolved from the resource key through a
 * ValueLinker.
 */
using Calibration.Configuration.CalibrationTree.Base;

namespace Calibration.Configuration.CalibrationTree
{
	public sealed class ComplexNameLocalized : ComplexName
	{
		private readonly ValueLinker _valueLinker;
		public ComplexNameLocalized(ComplexName complexName, ValueLinker valueLinker) : base(complexName)
		{
			_valueLinker = valueLinker;
		}

		private string Name
		{
			get
			{
				return _valueLinker.GetName(LinkedName);
			}
		}
		/// <summary>
		/// Appends the numeric suffix directly after the resolved name, with no separator.
		/// </summary>
		public override string FullName => Name + Value;
	}
}
