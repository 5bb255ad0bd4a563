/*
 * Copies the value of an IntegerInputViewModel into a LongValueModel. It is chosen by an exact
 * runtime type match on LongValueModel.
 */
using System;

using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Services.ParameterValue.ValueWriters.ModelValueWriters;

internal class LongValueWriter : ValueWriterBase, IModelValueWriter
{
    private static readonly Type Type = typeof(LongValueModel);

    public LongValueWriter() : base(Type)
    {
    }

    public void SetValue(ValueModelBase destModel, InputViewModelBase sourceViewModel)
    {
        if (sourceViewModel is not IntegerInputViewModel longViewModel)
        {
            return;
        }

        // The integer input hands back a decimal, and that decimal is what gets passed to the
        // model's SetValue.
        decimal value = longViewModel.GetValue();

        if (destModel is LongValueModel longValueModel)
        {
            longValueModel.SetValue(value);
        }
    }
}
