/*
 * Base class for from-view-model converters: it stores one element type, and a caller picks a
 * converter by asking IsSatisfied for an exact match.
 */
using ConfigurationMaster.Model.Communication;

namespace ConfigurationMaster.App.Services.ParameterValue.FromViewModelConverters;

internal abstract class ValueFromViewModelConverterBase
{
	private readonly ElementType _type;

	protected ValueFromViewModelConverterBase(ElementType type)
	{
		_type = type;
	}

	public bool IsSatisfied(ElementType type)
	{
		return _type.Equals(type);
	}
}
