/*
 * Copies the decimal from a DecimalInputViewModel into a FloatValueModel. It is picked by
 * ValueService through an exact type match on FloatValueModel.
 */
using System;

using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Services.ParameterValue.ValueWriters.ModelValueWriters;

internal class DecimalValueWriter : ValueWriterBase, IModelValueWriter
{
    private static readonly Type Type = typeof(FloatValueModel);

    public DecimalValueWriter() : base(Type)
    {
    }

    public void SetValue(ValueModelBase destModel, InputViewModelBase sourceViewModel)
    {
        // Any other input type leaves the model untouched. The same is true below if the
        // destination is not a FloatValueModel.
        if (sourceViewModel is not DecimalInputViewModel decimalInputView)
        {
            return;
        }

        decimal value = decimalInputView.GetValue();

        if (destModel is FloatValueModel floatValueModel)
        {
            floatValueModel.SetValue(value);
        }
    }
}
