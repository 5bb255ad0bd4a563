/*
 * Turns a Float parameter's value model into an editable decimal input. The value, optional
 * minimum, maximum and unit come from the model and its attribute messages, and the caller's
 * change handler is attached before the input is returned. ValueService picks this converter when
 * a parameter's element type is Float.
 */
using System;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.Models.EventArgs;
using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Attribute;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Services.ParameterValue.ToViewModelConverters;

/// <summary>
/// Builds a decimal input for Float parameters from a float model plus optional min,
/// max and unit attributes.
/// </summary>
internal class DecimalValueToViewModelConverter : ValueToViewModelConverterBase, IValueToViewModelConverter
{
    private static readonly ElementType SatisfiedType = ElementType.Float;

    public DecimalValueToViewModelConverter() : base(SatisfiedType)
    {
    }

    /// <inheritdoc />
    public InputViewModelBase GetInputViewModel(ValueModelBase valueModel, AttributeMessageModel? minValAttr,
        AttributeMessageModel? maxValAttr, AttributeMessageModel? uomAttr,
        EventHandler<ValueChangedEventArgs> valueChanged)
    {
        // If the model is not a FloatValueModel, the input starts at 0 rather than failing.
        decimal decimalValue = (valueModel as FloatValueModel)?.GetDecimal() ?? decimal.Zero;
        // A missing attribute, or one whose value does not read as a number, leaves the bound
        // null. The input then gets no lower limit; the maximum below follows the same rule.
        decimal? minValue = minValAttr?.AttributeValueModel.AsNumberValue()?.GetDecimal();
        decimal? maxValue = maxValAttr?.AttributeValueModel.AsNumberValue()?.GetDecimal();
        // Without a unit attribute the input receives an empty unit string.
        string uom = uomAttr?.AttributeValueModel.GetString() ?? string.Empty;

        DecimalInputViewModel inputViewModel =
            new DecimalInputViewModel(decimalValue, minValue, maxValue, uom, isEditable: true);
        // The handler is attached here, so later edits in the input are reported to whoever asked
        // ValueService for the input.
        inputViewModel.ValueChanged += valueChanged;

        return inputViewModel;
    }
}
