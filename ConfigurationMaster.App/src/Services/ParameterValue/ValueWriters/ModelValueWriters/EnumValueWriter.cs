/*
 * Copies the selected integer code from a ComboBoxViewModel into an EnumValueModel. ValueService
 * selects it when the destination model's runtime type is exactly EnumValueModel.
 */
using System;
using ConfigurationMaster.App.ViewModels.Inputs.ComboBox;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Services.ParameterValue.ValueWriters.ModelValueWriters;

internal class EnumValueWriter : ValueWriterBase, IModelValueWriter
{
    private static readonly Type Type = typeof(EnumValueModel);

    public EnumValueWriter() : base(Type)
    {
    }

    public void SetValue(ValueModelBase destModel, ViewModels.Inputs.InputViewModelBase sourceViewModel)
    {
        // Any other input type is ignored, and so is a non-enum destination, leaving the model as
        // it was.
        if (sourceViewModel is not ComboBoxViewModel comboBoxViewModel)
        {
            return;
        }

        int value = comboBoxViewModel.GetValue();

        if (destModel is EnumValueModel enumValueModel)
        {
            enumValueModel.SetValue(value);
        }
    }
}
