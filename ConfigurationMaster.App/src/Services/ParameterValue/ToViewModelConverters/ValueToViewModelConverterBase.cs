/*
 * Base class for to-view-model converters: each keeps one element type, and IsSatisfied reports
 * whether a requested type matches it exactly.
 */
using ConfigurationMaster.Model.Communication;

namespace ConfigurationMaster.App.Services.ParameterValue.ToViewModelConverters
{
	public class ValueToViewModelConverterBase
	{
		private readonly ElementType _elementType;

		protected ValueToViewModelConverterBase(ElementType type)
		{
			_elementType = type;
		}

		public bool IsSatisfied(ElementType type)
		{
			return _elementType.Equals(type);
		}
	}
}
