/*
 * Moves an integer-input view model's decimal value into long value models: GetModel builds a new
 * LongValueModel, or a zero one when the input is not an integer view model, and SetValue writes
 * into an existing model.
 */
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Services.ParameterValue.FromViewModelConverters;

internal class LongValueFromViewModelConverter : ValueFromViewModelConverterBase, IValueFromViewModelConverter
{
	public LongValueFromViewModelConverter() : base(ElementType.Long) { }

	public ValueModelBase GetModel(InputViewModelBase valueViewModelBase)
	{
		IntegerInputViewModel? integerViewModel = valueViewModelBase as IntegerInputViewModel;
		if (integerViewModel is null)
		{
			return new LongValueModel(0);
		}

		// The decimal-to-long cast drops any fraction and throws OverflowException outside the
		// long range.
		return new LongValueModel((long)integerViewModel.GetValue());
	}

	public void SetValue(ValueModelBase destModel, InputViewModelBase sourceViewModel)
	{
		IntegerInputViewModel? integerViewModel = sourceViewModel as IntegerInputViewModel;
		if (integerViewModel is null)
		{
			return;
		}

		decimal val = integerViewModel.GetValue();
		// Tries a long destination first, then a ulong one; any other model type is left
		// untouched.
		LongValueModel? longValueModel = destModel as LongValueModel;
		if (longValueModel is not null)
		{
			longValueModel.SetValue(val);
			return;
		}

		UlongValueModel? ulongValueModel = destModel as UlongValueModel;
		ulongValueModel?.SetValue(val);
	}
}
