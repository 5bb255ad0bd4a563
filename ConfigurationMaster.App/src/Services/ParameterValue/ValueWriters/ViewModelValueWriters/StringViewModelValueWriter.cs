using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Services.ParameterValue.ValueWriters.ViewModelValueWriters;

/// <summary>
/// For the String element type, copies a string model into a string input; mismatched types are
/// skipped.
/// </summary>
internal class StringViewModelValueWriter : ViewModelValueWriterBase, IViewModelValueWriter
{
    private static readonly ElementType ElementType = ElementType.String;

    public StringViewModelValueWriter() : base(ElementType)
    {
    }

    public void SetValue(ViewModels.Inputs.InputViewModelBase destInputViewModel, ValueModelBase sourceModel)
    {
        if (destInputViewModel is not ViewModels.Inputs.StringInputViewModel stringInputView)
        {
            return;
        }

        if (sourceModel is not StringValueModel stringValueModel)
        {
            return;
        }

        stringInputView.SetValue(stringValueModel.TypedValue);
    }
}
