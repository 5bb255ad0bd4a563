/*
 * Builds an enum value model from a combo-box view model by copying its items into a value-to-text
 * dictionary and taking its current value.
 */
using System.Collections.Generic;
using System.Linq;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.App.ViewModels.Inputs.ComboBox;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Services.ParameterValue.FromViewModelConverters;

internal class EnumValueFromViewModelConverter : ValueFromViewModelConverterBase, IValueFromViewModelConverter
{
	public EnumValueFromViewModelConverter() : base(ElementType.Enum) { }

	public ValueModelBase GetModel(InputViewModelBase valueViewModelBase)
	{
		// Any other input type is replaced by a combo box built from an empty dictionary and 0.
		ComboBoxViewModel comboBoxViewModel = valueViewModelBase as ComboBoxViewModel ??
		                                      new ComboBoxViewModel(new Dictionary<int, string>(), 0, false);

		// Each item's Value becomes the dictionary key and its Text the entry.
		return new EnumValueModel(comboBoxViewModel.Items.Select(x => new KeyValuePair<int, string>(x.Value, x.Text))
				.ToDictionary(),
			comboBoxViewModel.GetValue());
	}
}
