/*
 * Reads the text of a string-input view model into string value models, either as a new
 * StringValueModel or by updating an existing one.
 */
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Services.ParameterValue.FromViewModelConverters;

internal class StringValueFromViewModelConverter : ValueFromViewModelConverterBase, IValueFromViewModelConverter
{
	public StringValueFromViewModelConverter() : base(ElementType.String) { }

	public ValueModelBase GetModel(InputViewModelBase valueViewModelBase)
	{
		// Any other input type falls back to a fresh view model built from an empty string.
		StringInputViewModel stringViewModelBase = valueViewModelBase as StringInputViewModel ?? new StringInputViewModel(string.Empty, false);

		return new StringValueModel(stringViewModelBase.GetValue());
	}

	public void SetValue(ValueModelBase destModel, InputViewModelBase sourceViewModel)
	{
		StringInputViewModel? stringViewModel = sourceViewModel as StringInputViewModel;
		if (stringViewModel is null)
		{
			return;
		}

		string val = stringViewModel.GetValue();
		// Destination models of any other type are ignored without error.
		if (destModel is StringValueModel svm)
		{
			svm.SetValue(val);
		}
	}
}
