/*
 * Builds an editable integer input view model for a ulong value, taking its range and unit from
 * optional attributes and attaching the given change handler.
 */
using System;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.Models.EventArgs;
using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Attribute;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Services.ParameterValue.ToViewModelConverters
{
	internal class UlongValueToViewModelConverter : ValueToViewModelConverterBase, IValueToViewModelConverter
	{
		private static readonly ElementType SatisfiedType = ElementType.Ulong;

		public UlongValueToViewModelConverter() : base(SatisfiedType) { }

		public InputViewModelBase GetInputViewModel(ValueModelBase valueModel,
			AttributeMessageModel? minValAttr,
			AttributeMessageModel? maxValAttr,
			AttributeMessageModel? uomAttr,
			EventHandler<ValueChangedEventArgs> valueChanged)
		{
			// A model that is not a UlongValueModel is shown as 0.
			ulong value = (ulong)(((valueModel as UlongValueModel)?.GetDecimal()) ?? 0);
			// Missing bounds default to 0 and ulong.MaxValue; a negative min attribute such as -5
			// throws OverflowException on the ulong cast.
			ulong min = (ulong)(minValAttr?.AttributeValueModel.AsNumberValue()
				?.GetDecimal() ?? 0);
			ulong max = (ulong)(maxValAttr?.AttributeValueModel.AsNumberValue()
				?.GetDecimal() ?? ulong.MaxValue);

			// A missing unit attribute gives an empty string.
			string uom = uomAttr?.AttributeValueModel.GetString() ?? string.Empty;
			IntegerInputViewModel viewModel =
				new IntegerInputViewModel(isEditable: true, value, min, max, uom);
			viewModel.ValueChanged += valueChanged;
			return viewModel;
		}
	}
}
