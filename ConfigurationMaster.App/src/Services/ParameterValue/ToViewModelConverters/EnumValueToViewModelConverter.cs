/*
 * Turns an Enum parameter's value model into an editable combo box. The box is filled with the
 * model's map from integer codes to display texts and has the current code selected. SetValue
 * later pushes a new code from the model into an existing box. It does nothing unless both objects
 * have the expected types.
 */
using System;
using System.Collections.Generic;
using ConfigurationMaster.App.Models.EventArgs;
using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.App.ViewModels.Inputs.ComboBox;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Attribute;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Services.ParameterValue.ToViewModelConverters;

internal class EnumValueToViewModelConverter : ValueToViewModelConverterBase, IValueToViewModelConverter
{
    private static readonly ElementType SatisfiedType = ElementType.Enum;

    public EnumValueToViewModelConverter() : base(SatisfiedType)
    {
    }

    /// <inheritdoc />
    public InputViewModelBase GetInputViewModel(ValueModelBase valueModel, AttributeMessageModel? minValAttr,
        AttributeMessageModel? maxValAttr, AttributeMessageModel? uomAttr,
        EventHandler<ValueChangedEventArgs> valueChanged)
    {
        EnumValueModel? enumValueModel = valueModel as EnumValueModel;
        // A non-enum model yields an empty option map. The box is then built with no choices and
        // selected code 0.
        Dictionary<int, string> possibleValues = (valueModel as EnumValueModel)?.PossibleValues ?? new();
        int selectedValue = enumValueModel?.TypedValue ?? 0;

        ComboBoxViewModel inputViewModel = new ComboBoxViewModel(possibleValues, selectedValue, isEditable: true);
        // The change handler is attached once, at creation. Each later edit in the box raises it.
        inputViewModel.ValueChanged += valueChanged;

        return inputViewModel;
    }

    /// <summary>
    /// Copies the model's current code into the box's selection. If either argument is the wrong
    /// type, the call returns silently and the box keeps its old value.
    /// </summary>
    public void SetValue(InputViewModelBase destViewModel, ValueModelBase sourceModel)
    {
        if (destViewModel is not ComboBoxViewModel comboBoxViewModel)
        {
            return;
        }

        if (sourceModel is not EnumValueModel enumValueModel)
        {
            return;
        }

        int value = enumValueModel.TypedValue;

        comboBoxViewModel.SetValue(value);
    }
}
