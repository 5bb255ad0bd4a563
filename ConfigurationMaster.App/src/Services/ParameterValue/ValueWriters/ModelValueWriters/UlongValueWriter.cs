/*
 * Copies the value of an IntegerInputViewModel into a UlongValueModel, passing it on as the
 * decimal the input returns. It is chosen by an exact runtime type match on UlongValueModel.
 */
using System;

using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Services.ParameterValue.ValueWriters.ModelValueWriters;

internal class UlongValueWriter : ValueWriterBase, IModelValueWriter
{
    private static readonly Type Type = typeof(UlongValueModel);

    public UlongValueWriter() : base(Type)
    {
    }

    public void SetValue(ValueModelBase destModel, InputViewModelBase sourceViewModel)
    {
        // Any other input type leaves the model unchanged, as does a non-ulong destination.
        if (sourceViewModel is not IntegerInputViewModel uLongViewModel)
        {
            return;
        }

        decimal value = uLongViewModel.GetValue();

        if (destModel is UlongValueModel ulongValueModel)
        {
            ulongValueModel.SetValue(value);
        }
    }
}
