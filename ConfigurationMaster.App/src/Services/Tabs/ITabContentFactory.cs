/*
 * Contract for one kind of tab content builder: a caller can pick a factory by step through
 * CanCreateTabForStep or by content type through IsTypeSatisfied, then call the matching creation
 * overload.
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
    /// Unlike the service overload, this one takes no content type, since IsTypeSatisfied has
    /// already settled it.
    /// </summary>
    TabContentViewModelBase CreateContentViewModel(Guid tabId, string tabName, IDeviceContext deviceContext, EventHandler<ParameterUpdatedEventArgs> parameterUpdatedEventHandler, Step step);

}
