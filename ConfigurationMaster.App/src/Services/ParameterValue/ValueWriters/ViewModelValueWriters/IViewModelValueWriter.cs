/*
 * Contract for the reverse copy, from a stored value model into an input view model.
 */
using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.Model.Communication.Values;
using ConfigurationMaster.Model.Communication;

namespace ConfigurationMaster.App.Services.ParameterValue.ValueWriters.ViewModelValueWriters;

internal interface IViewModelValueWriter
{
    void SetValue(InputViewModelBase destInputViewModel, ValueModelBase sourceModel);
    /// <summary>
    /// Writers here are picked by element type, not by a model instance.
    /// </summary>
    bool IsSatisfied(ElementType elementType);
}
