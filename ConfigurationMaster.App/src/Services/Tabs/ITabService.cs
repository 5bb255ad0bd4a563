/*
 * Contract for getting the view model that fills a wizard tab, with two routes: one driven by a
 * wizard step and the wizard root, the other by an explicit tab id, name and content type.
 */
using ConfigurationMaster.App.Models.EventArgs;
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent;
using ConfigurationMaster.Model;
using System;

namespace ConfigurationMaster.App.Services.Tabs;

internal interface ITabService
{
    /// <summary>
    /// The handler is passed through so the built content can raise parameter updates.
    /// </summary>
    TabContentViewModelBase GetTabContent(IDeviceContext deviceContext, Step step, EventHandler<ParameterUpdatedEventArgs> parameterUpdatedEventHandler, WizardRoot wizardRoot);

    TabContentViewModelBase GetTabContent(Guid tabId, string tabName, IDeviceContext deviceContext, TabContentType tabContentType, EventHandler<ParameterUpdatedEventArgs> parameterUpdatedEventHandler, Step step);
}
