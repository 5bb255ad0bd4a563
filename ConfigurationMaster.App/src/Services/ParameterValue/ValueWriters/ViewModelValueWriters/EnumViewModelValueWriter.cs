/*
 * Pushes an EnumValueModel's code into a ComboBoxViewModel for the Enum element type. ValueService
 * uses it when refreshing an input from a model.
 */
using System;
using ConfigurationMaster.App.ViewModels.Inputs.ComboBox;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Services.ParameterValue.ValueWriters.ViewModelValueWriters;

internal class EnumViewModelValueWriter : ViewModelValueWriterBase, IViewModelValueWriter
{
    public EnumViewModelValueWriter() : base(ElementType.Enum)
    {
    }

    public void SetValue(ViewModels.Inputs.InputViewModelBase destInputViewModel, ValueModelBase sourceModel)
    {
        // If the input is not a combo box, or the model below is not an EnumValueModel, the call
        // returns and the box keeps its current selection.
        if (destInputViewModel is not ComboBoxViewModel comboBoxViewModel)
        {
            return;
        }

        if (sourceModel is not EnumValueModel enumValueModel)
        {
            return;
        }

        comboBoxViewModel.SetValue(enumValueModel.TypedValue);
    }
}
