/*
 * Wraps a value model's string in a string input view model and attaches the caller's change
 * handler to it.
 */
using System;
using ConfigurationMaster.App.Models.EventArgs;
using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Attribute;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Services.ParameterValue.ToViewModelConverters;

internal class StringValueToViewModelConverter : ValueToViewModelConverterBase, IValueToViewModelConverter
{
	private static readonly ElementType SatisfiedType = ElementType.String;

	public StringValueToViewModelConverter() : base(SatisfiedType) { }

	public InputViewModelBase GetInputViewModel(ValueModelBase valueModel,
		AttributeMessageModel? minValAttr,
		AttributeMessageModel? maxValAttr,
		AttributeMessageModel? uomAttr,
		EventHandler<ValueChangedEventArgs> valueChanged)
	{
		StringInputViewModel viewModel = new StringInputViewModel(valueModel.GetString(), false);
		// The handler stays subscribed for the view model's lifetime unless the caller removes it,
		// so the caller owns unsubscribing.
		viewModel.ValueChanged += valueChanged;

		return viewModel;
	}
}
