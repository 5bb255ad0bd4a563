/*
 * Contract for copying an input view model's value into a stored value model.
 */
using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Services.ParameterValue.ValueWriters.ModelValueWriters;

internal interface IModelValueWriter
{
    void SetValue(ValueModelBase destModel, InputViewModelBase sourceViewModel);
    /// <summary>
    /// Tells whether this writer accepts the given value model.
    /// </summary>
    bool IsSatisfied(ValueModelBase valueModelBase);
}
