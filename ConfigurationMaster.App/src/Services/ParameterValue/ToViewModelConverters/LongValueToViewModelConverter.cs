/*
 * Builds an editable integer input view model for a long value, taking its bounds and unit of
 * measure from optional attributes and subscribing the given handler to its changes.
 */
using System;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.Models.EventArgs;
using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Attribute;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Services.ParameterValue.ToViewModelConverters;

internal class LongValueToViewModelConverter : ValueToViewModelConverterBase, IValueToViewModelConverter
{
	private static readonly ElementType SatisfiedType = ElementType.Long;

	public LongValueToViewModelConverter() : base(SatisfiedType) { }

	public InputViewModelBase GetInputViewModel(ValueModelBase valueModel,
		AttributeMessageModel? minValAttr,
		AttributeMessageModel? maxValAttr,
		AttributeMessageModel? uomAttr,
		EventHandler<ValueChangedEventArgs> valueChanged)
	{
		// A model that is not a LongValueModel is shown as 0.
		long value = (long)(((valueModel as LongValueModel)?.GetDecimal()) ?? 0);
		// A missing min or max attribute, or one without a number value, widens that bound to the
		// full long range; a decimal outside that range throws when cast.
		long min = (long)(minValAttr?.AttributeValueModel.AsNumberValue()
			?.GetDecimal() ?? long.MinValue);
		long max = (long)(maxValAttr?.AttributeValueModel.AsNumberValue()
			?.GetDecimal() ?? long.MaxValue);

		// A missing unit attribute gives an empty unit string.
		string uom = uomAttr?.AttributeValueModel.GetString() ?? string.Empty;
		IntegerInputViewModel viewModel =
			new IntegerInputViewModel(isEditable: true, value, min, max, uom);
		viewModel.ValueChanged += valueChanged;
		return viewModel;
	}
}
