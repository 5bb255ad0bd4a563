using ConfigurationMaster.App.Models.EventArgs;
using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Values;

using System;

namespace ConfigurationMaster.App.Services.ParameterValue;

/// <summary>
/// Сервис обработки значений
/// </summary>
internal interface IValueService
{
    /// <summary>
    /// Получение вью модели для представления значения
    /// </summary>
    /// <param name="parameterMessageModel"></param>
    /// <param name="valueChanged"></param>
    /// <returns></returns>
    InputViewModelBase GetInputViewModel(ParameterMessageModel parameterMessageModel, EventHandler<ValueChangedEventArgs> valueChanged);

    /// <summary>
    /// Получение модели для представления значения
    /// </summary>
    /// <param name="inputViewModel"></param>
    /// <param name="elementType"></param>
    /// <returns></returns>
    ValueModelBase GetValueModel(InputViewModelBase inputViewModel, ElementType elementType);

    /// <summary>
    /// Задать значение во вью модели на основании модели
    /// </summary>
    /// <param name="destViewModel">Вью модель</param>
    /// <param name="sourceModel">Модель</param>
    void SetValue(InputViewModelBase destViewModel, ValueModelBase sourceModel, ElementType elementType);
    
    /// <summary>
    /// Задать значение в модели на основании вью модели
    /// </summary>
    /// <param name="destModel"></param>
    /// <param name="sourceViewModel"></param>
    void SetValue(ValueModelBase destModel, InputViewModelBase sourceViewModel);
}
