using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Services.ParameterValue.ValueWriters.ViewModelValueWriters;

/// <summary>
/// Copies a model's value into an existing editor view model. The writer is selected by element
/// type, not by the model.
/// </summary>
internal interface IViewModelValueWriter
{
    /// <summary>
    /// Задать значение в представление на основании модели
    /// </summary>
    /// <param name="destInputViewModel"></param>
    /// <param name="sourceModel"></param>
    void SetValue(InputViewModelBase destInputViewModel, ValueModelBase sourceModel);

    /// <summary>
    /// Данный сервис может передать значение для такого элемента?
    /// </summary>
    /// <param name="elementType"></param>
    /// <returns></returns>
    bool IsSatisfied(ElementType elementType);
}
