/*
 * Builds the standard parameter tab for steps that name no device control. TabService also creates
 * a fresh instance of it whenever no registered factory matches a step or content type.
 */
using System;
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent;
using ConfigurationMaster.Model;

namespace ConfigurationMaster.App.Services.Tabs;

internal class DefaultTabContentFactory : TabContentFactoryBase, ITabContentFactory
{
    public DefaultTabContentFactory() : base(TabContentType.Default)
    {
    }

    public bool CanCreateTabForStep(Step step)
    {
        // A null options object, a null name, an empty name, or one of only whitespace all count
        // as having no device control.
        return string.IsNullOrWhiteSpace(step.Options?.DeviceControl);
    }

    public TabContentViewModelBase CreateContentViewModel(IDeviceContext deviceContext, Step step,
        EventHandler<Models.EventArgs.ParameterUpdatedEventArgs> parameterUpdatedEventHandler, WizardRoot wizardRoot)
    {
        // The step's id, name and parameter list are passed in along with the wizard root.
        return new DefaultTabContentViewModel(step.Id, step.Name, deviceContext, wizardRoot, step.Parameters,
            parameterUpdatedEventHandler, step);
    }

    public TabContentViewModelBase CreateContentViewModel(Guid tabId, string tabName, IDeviceContext deviceContext,
        EventHandler<Models.EventArgs.ParameterUpdatedEventArgs> parameterUpdatedEventHandler, Step step)
    {
        // The id-based overload passes no wizard root or parameter list. Only the step and the
        // caller's id and name are used.
        return new DefaultTabContentViewModel(tabId, tabName, deviceContext, parameterUpdatedEventHandler, step);
    }
}
