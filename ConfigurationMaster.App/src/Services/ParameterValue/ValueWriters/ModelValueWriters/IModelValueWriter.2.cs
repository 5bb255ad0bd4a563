using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Services.ParameterValue.ValueWriters.ModelValueWriters;

/// <summary>
/// Copies an editor's value into a value model. The writer is selected by the model's runtime type.
/// </summary>
internal interface IModelValueWriter
{
    /// <summary>
    /// Задать значение в модель на основании представления
    /// </summary>
    /// <param name="destModel"></param>
    /// <param name="sourceViewModel"></param>
    void SetValue(ValueModelBase destModel, InputViewModelBase sourceViewModel);

    /// <summary>
    /// Данный сервис может передать значение в такую модель?
    /// </summary>
    /// <param name="valueModelBase"></param>
    /// <returns></returns>
    bool IsSatisfied(ValueModelBase valueModelBase);
}
