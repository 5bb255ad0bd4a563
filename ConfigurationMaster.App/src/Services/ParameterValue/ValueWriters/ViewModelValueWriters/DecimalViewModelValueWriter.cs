using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Services.ParameterValue.ValueWriters.ViewModelValueWriters;

/// <summary>
/// Copies a float value model into a decimal input for the Float element type; any other pairing
/// of input and model is ignored.
/// </summary>
internal class DecimalViewModelValueWriter : ViewModelValueWriterBase, IViewModelValueWriter
{
    private static readonly ElementType ElementType = ElementType.Float;

    public DecimalViewModelValueWriter() : base(ElementType)
    {
    }

    public void SetValue(InputViewModelBase destInputViewModel, ValueModelBase sourceModel)
    {
        if (destInputViewModel is not DecimalInputViewModel decimalInputView)
        {
            return;
        }

        if (sourceModel is not FloatValueModel floatValueModel)
        {
            return;
        }

        // Converting the float to decimal throws OverflowException for NaN, infinity, or
        // magnitudes beyond decimal's range.
        decimalInputView.SetValue((decimal)floatValueModel.TypedValue);
    }
}
