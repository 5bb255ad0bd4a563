/*
 * Refreshes an input from a model for the Uncompacted element type. If the input is a combo box,
 * it receives the model's string form. Otherwise a UlongValueModel's value is written into an
 * IntegerInputViewModel.
 */
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Services.ParameterValue.ValueWriters.ViewModelValueWriters;

internal class UlongViewModelValueWriter : ViewModelValueWriterBase, IViewModelValueWriter
{
    private static readonly ElementType ElementType = ElementType.Uncompacted;

    public UlongViewModelValueWriter() : base(ElementType)
    {
    }

    public void SetValue(ViewModels.Inputs.InputViewModelBase destInputViewModel, ValueModelBase sourceModel)
    {
        // The combo box branch runs before any model type check. It therefore works for any value
        // model and relies on the box accepting the model's string form.
        if (destInputViewModel is ViewModels.Inputs.ComboBox.ComboBoxViewModel)
        {
            destInputViewModel.SetValue(sourceModel.GetString());
            return;
        }

        // Inputs that are neither combo boxes nor integer inputs are ignored, and so are non-ulong
        // models.
        if (destInputViewModel is not ViewModels.Inputs.IntegerInputViewModel longViewModel)
        {
            return;
        }

        if (sourceModel is not UlongValueModel ulongModel)
        {
            return;
        }

        longViewModel.SetValue(ulongModel.TypedValue);
    }
}
