/*
 * Builds the min/max column text and tooltip for one parameter from the type of its value model.
 * Enum values get only a tooltip. Number values get both, built from the min, max and unit
 * attributes. String values get a tooltip showing the current value.
 */
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Values;
using ReactiveUI;

namespace ConfigurationMaster.App.ViewModels.ParameterList;

internal class ParameterMinMaxValueViewModel : ViewModelBase
{
    internal string MinMaxValueText
    {
        get => _minMaxValueText;
        private set => this.RaiseAndSetIfChanged(ref _minMaxValueText, value);
    }

    internal string MinMaxValueTooltip
    {
        get => _minMaxValueTooltip;
        private set => this.RaiseAndSetIfChanged(ref _minMaxValueTooltip, value);
    }

    private string _minMaxValueText = string.Empty;
    private string _minMaxValueTooltip = string.Empty;

    internal ParameterMinMaxValueViewModel(ParameterMessageModel? parameterMessageModel)
    {
        // A null message model falls back to a new StringValueModel. Cases are tested in order, so
        // the first matching type wins, and a model matching none leaves both texts empty.
        var valueModel = parameterMessageModel?.ParameterValueModel ?? new StringValueModel();
        switch (valueModel)
        {
            case EnumValueModel enumValueModel:
                MinMaxValueText = string.Empty;
                MinMaxValueTooltip = enumValueModel.GetMinMaxValueTooltip();
                break;
            case INumberValue numberValue:
                {
                    var minValue = parameterMessageModel?.GetMinValueAtribute();
                    var maxValue = parameterMessageModel?.GetMaxValueAtribute();
                    var uom = parameterMessageModel?.GetUomAtribute();
                    MinMaxValueTooltip = numberValue.GetMinMaxValueTooltip(minValue, maxValue, uom);
                    MinMaxValueText = NumberValueViewModelExtensions.GetMinMaxValueText(minValue, maxValue);
                    break;
                }
            case IStringValue stringValue:
                MinMaxValueText = string.Empty;
                MinMaxValueTooltip = Localization.Parameter.CurrentValue + ": " + stringValue.GetString();
                break;
        }
    }
}
