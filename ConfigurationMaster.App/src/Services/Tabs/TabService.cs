/*
 * Picks the factory that builds a tab's content, either from a step or from a requested content
 * type. Factories are tried in injection order, and the first that accepts wins. When none
 * accepts, a new DefaultTabContentFactory is used. The step tests in the factories here do not
 * overlap: blank, "_cal" suffix, "_upr" suffix, exact "total".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent;
using ConfigurationMaster.Model;

namespace ConfigurationMaster.App.Services.Tabs;

internal class TabService : ITabService
{
    private readonly IEnumerable<ITabContentFactory> _tabContentFactories;

    public TabService(IEnumerable<ITabContentFactory> tabContentFactories)
    {
        _tabContentFactories = tabContentFactories;
    }

    public TabContentViewModelBase GetTabContent(IDeviceContext deviceContext, Step step,
        EventHandler<Models.EventArgs.ParameterUpdatedEventArgs> parameterUpdatedEventHandler, WizardRoot wizardRoot)
    {
        // Selection here uses the step's device control name through CanCreateTabForStep, not the
        // content type.
        ITabContentFactory? tabContentFactory =
            _tabContentFactories.FirstOrDefault(x => x.CanCreateTabForStep(step));
        return (tabContentFactory ?? new DefaultTabContentFactory()).CreateContentViewModel(deviceContext, step,
            parameterUpdatedEventHandler, wizardRoot);
    }

    public TabContentViewModelBase GetTabContent(Guid tabId, string tabName, IDeviceContext deviceContext,
        TabContentType tabContentType,
        EventHandler<Models.EventArgs.ParameterUpdatedEventArgs> parameterUpdatedEventHandler, Step step)
    {
        // Selection here uses the content type. Requesting Total reaches a factory whose id-based
        // overload throws NotSupportedException.
        ITabContentFactory? tabContentFactory =
            _tabContentFactories.FirstOrDefault(x => x.IsTypeSatisfied(tabContentType));
        return (tabContentFactory ?? new DefaultTabContentFactory()).CreateContentViewModel(tabId, tabName,
            deviceContext,
            parameterUpdatedEventHandler, step);
    }
}
