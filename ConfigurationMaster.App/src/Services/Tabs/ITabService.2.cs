using ConfigurationMaster.App.Models.EventArgs;
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent;
using ConfigurationMaster.Model;

using System;

namespace ConfigurationMaster.App.Services.Tabs;

/// <summary>
/// Сервис для работы со вкладками
/// </summary>
internal interface ITabService
{
    /// <summary>
    /// Получение контента для вкладки
    /// </summary>
    /// <param name="deviceContext"></param>
    /// <param name="step"></param>
    /// <param name="parameterUpdatedEventHandler"></param>
    /// <returns></returns>
    TabContentViewModelBase GetTabContent(IDeviceContext deviceContext, Step step, EventHandler<ParameterUpdatedEventArgs> parameterUpdatedEventHandler, WizardRoot wizardRoot);

    /// <summary>
    /// Получение контента для вкладки
    /// </summary>
    /// <param name="tabId"></param>
    /// <param name="tabName"></param>
    /// <param name="deviceContext"></param>
    /// <param name="tabContentType"></param>
    /// <param name="parameterUpdatedEventHandler"></param>
    /// <param name="step"></param>
    /// <returns></returns>
    TabContentViewModelBase GetTabContent(Guid tabId, String tabName, IDeviceContext deviceContext, TabContentType tabContentType, EventHandler<ParameterUpdatedEventArgs> parameterUpdatedEventHandler, Step step);
}
