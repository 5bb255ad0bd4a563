using ConfigurationMaster.Model.Communication;

using System;
using System.Collections.Generic;

namespace ConfigurationMaster.App.Services;

/// <summary>
/// Parameters and identity of the device currently being configured.
/// </summary>
public interface IDeviceContext
{
    /// <summary>
    /// Identifier of the device last set through Update.
    /// </summary>
    Guid GetDeviceId();

    /// <summary>
    /// Получить модель параметра по id
    /// </summary>
    /// <param name="uid"></param>
    /// <returns></returns>
    ParameterMessageModel GetParameter(String uid);

    /// <summary>
    /// Applies the given parameter models to the context. The list is the caller's, and an empty
    /// list is passed through as is.
    /// </summary>
    void UpdateParameters(List<ParameterMessageModel> parametersToUpdate);

    /// <summary>
    /// Обновить текущий контекст
    /// </summary>
    /// <param name="deviceParameters"></param>
    /// <param name="deviceId"></param>
    /// <param name="configurationFilePath"></param>
    void Update(List<ParameterMessageModel> deviceParameters, Guid deviceId, String configurationFilePath);

    /// <summary>
    /// Получить параметры
    /// </summary>
    /// <returns></returns>
    Dictionary<String, ParameterMessageModel> GetParameters();

    /// <summary>
    /// Получить путь к файлу конфугиурации
    /// </summary>
    /// <returns></returns>
    String GetConfigurationFilePath();

    /// <summary>
    /// Looks a parameter up by its Guid, as opposed to the string uid overload.
    /// </summary>
    ParameterMessageModel GetParameter(Guid parameterId);

    /// <summary>
    /// Parameters whose values differ from those last loaded; the result can be empty.
    /// </summary>
    List<ParameterMessageModel> GetChangedParameters();
}
