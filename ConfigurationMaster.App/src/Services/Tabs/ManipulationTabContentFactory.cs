/*
 * Builds manipulation tab content for steps whose device control name ends in "_upr". TabService
 * picks it by that step test or by the Manipulation tab content type. The id-based path creates
 * the view model without a wizard root.
 */
using System;
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.Manipulation;
using ConfigurationMaster.Model;

namespace ConfigurationMaster.App.Services.Tabs;

internal class ManipulationTabContentFactory : TabContentFactoryBase, ITabContentFactory
{
    public ManipulationTabContentFactory() : base(TabContentType.Manipulation)
    {
    }

    public bool CanCreateTabForStep(Step step)
    {
        // Trimming and lowercasing make the suffix check case-insensitive: "Valve_UPR" becomes
        // "valve_upr" and matches. A missing name becomes an empty string and returns false.
        string r = step.Options?.DeviceControl?.Trim().ToLower() ?? string.Empty;
        if (string.IsNullOrWhiteSpace(r))
        {
            return false;
        }

        return r.EndsWith("_upr");
    }

    /// <inheritdoc />
    public TabContentViewModelBase CreateContentViewModel(IDeviceContext deviceContext, Step step,
        EventHandler<Models.EventArgs.ParameterUpdatedEventArgs> parameterUpdatedEventHandler, WizardRoot wizardRoot)
    {
        return new ManipulationTabContentViewModel(step.Id, step.Name, deviceContext, wizardRoot);
    }

    public TabContentViewModelBase CreateContentViewModel(Guid tabId, string tabName, IDeviceContext deviceContext,
        EventHandler<Models.EventArgs.ParameterUpdatedEventArgs> parameterUpdatedEventHandler, Step step)
    {
        // The wizard root is passed as null here, and the handler and step arguments are ignored.
        return new ManipulationTabContentViewModel(tabId, tabName, deviceContext, null);
    }
}
