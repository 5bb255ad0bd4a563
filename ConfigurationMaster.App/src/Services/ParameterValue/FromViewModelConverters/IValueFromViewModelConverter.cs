using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Services.ParameterValue.FromViewModelConverters;

/// <summary>
/// Builds a value model from an editor view model. One implementation is picked per element type
/// through IsSatisfied.
/// </summary>
internal interface IValueFromViewModelConverter
{
    /// <summary>
    /// Данный конвертер может обработать такие типы?
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    bool IsSatisfied(ElementType type);

    /// <summary>
    /// Получить модель для представления значения
    /// </summary>
    /// <param name="valueViewModelBase"></param>
    /// <returns></returns>
    ValueModelBase GetModel(InputViewModelBase valueViewModelBase);
}
