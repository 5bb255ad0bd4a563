/*
 * Contract for factories that build tab content view models; the two CreateContentViewModel
 * overloads take the same arguments as the two ITabService.GetTabContent overloads, less the
 * TabContentType that IsTypeSatisfied checks.
 */
using ConfigurationMaster.App.Models.EventArgs;
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent;
using ConfigurationMaster.Model;

using System;

namespace ConfigurationMaster.App.Services.Tabs;

internal interface ITabContentFactory
{
    bool CanCreateTabForStep(Step step);

    bool IsTypeSatisfied(TabContentType type);

    TabContentViewModelBase CreateContentViewModel(IDeviceContext deviceContext, Step step, EventHandler<ParameterUpdatedEventArgs> parameterUpdatedEventHandler, WizardRoot wizardRoot);

    /// <summary>
    /// Takes the tab id and name directly and no WizardRoot, unlike the step-based overload.
    /// </summary>
    TabContentViewModelBase CreateContentViewModel(Guid tabId, String tabName, IDeviceContext deviceContext, EventHandler<ParameterUpdatedEventArgs> parameterUpdatedEventHandler, Step step);
}
