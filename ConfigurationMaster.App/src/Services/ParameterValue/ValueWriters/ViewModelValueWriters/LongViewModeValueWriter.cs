/*
 * Pushes a LongValueModel's value into an IntegerInputViewModel. ValueService selects it when the
 * parameter's element type is Compacted.
 */
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Services.ParameterValue.ValueWriters.ViewModelValueWriters;

internal class LongViewModeValueWriter : ViewModelValueWriterBase, IViewModelValueWriter
{
    private static readonly ElementType ElementType = ElementType.Compacted;

    public LongViewModeValueWriter() : base(ElementType)
    {
    }

    public void SetValue(ViewModels.Inputs.InputViewModelBase destInputViewModel, ValueModelBase sourceModel)
    {
        // Any other input type returns early. A model other than LongValueModel does the same, so
        // the input is not touched in either case.
        if (destInputViewModel is not ViewModels.Inputs.IntegerInputViewModel longViewModel)
        {
            return;
        }

        if (sourceModel is not LongValueModel value)
        {
            return;
        }

        longViewModel.SetValue(value.TypedValue);
    }
}
