/*
 * Copies the text of a StringInputViewModel into a StringValueModel, calling SetValue through the
 * ValueModelBase type. It is chosen by an exact type match on StringValueModel.
 */
using System;

using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Services.ParameterValue.ValueWriters.ModelValueWriters;

internal class StringValueWriter : ValueWriterBase, IModelValueWriter
{
    private static readonly Type Type = typeof(StringValueModel);

    public StringValueWriter() : base(Type)
    {
    }

    public void SetValue(ValueModelBase destModel, InputViewModelBase sourceViewModel)
    {
        // A non-string input returns early. A non-string destination is also skipped, so nothing
        // is written.
        if (sourceViewModel is not StringInputViewModel stringViewModel)
        {
            return;
        }

        string value = stringViewModel.GetValue();

        if (destModel is StringValueModel stringValueModel)
        {
            ((ValueModelBase)stringValueModel).SetValue(value);
        }
    }
}
