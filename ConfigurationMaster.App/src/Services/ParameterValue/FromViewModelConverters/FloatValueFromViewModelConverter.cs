/*
 * Converts a decimal-input view model into a float value model, either by creating a new model or
 * by writing into an existing one; with mismatched types, GetModel returns a zero model and
 * SetValue changes nothing.
 */
using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Services.ParameterValue.FromViewModelConverters;

internal class FloatValueFromViewModelConverter : ValueFromViewModelConverterBase, IValueFromViewModelConverter
{
	public FloatValueFromViewModelConverter() : base(ElementType.Float) { }

	public ValueModelBase GetModel(InputViewModelBase valueViewModelBase)
	{
		DecimalInputViewModel? decimalViewModelBase = valueViewModelBase as DecimalInputViewModel;
		if (decimalViewModelBase is null)
		{
			return new FloatValueModel(0f);
		}

		// The decimal-to-float cast rounds to the nearest float, so 0.1 is stored only
		// approximately.
		return new FloatValueModel((float)decimalViewModelBase.GetValue());
	}

	public void SetValue(ValueModelBase destModel, InputViewModelBase sourceViewModel)
	{
		DecimalInputViewModel? integerViewModel = sourceViewModel as DecimalInputViewModel;
		if (integerViewModel is null)
		{
			return;
		}

		FloatValueModel valueModel = destModel as FloatValueModel;

		if (valueModel is null)
		{
			return;
		}

		decimal dcVal = integerViewModel.GetValue();
		valueModel.SetValue(dcVal);
	}
}
