/*
 * Builds the summary tab content for steps whose device control name is exactly "total", ignoring
 * case and surrounding spaces. Only the step-based path is supported. The id-based overload
 * throws.
 */
using System;
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent;
using ConfigurationMaster.Model;

namespace ConfigurationMaster.App.Services.Tabs;

internal class TotalTabContentFactory : TabContentFactoryBase, ITabContentFactory
{
    public TotalTabContentFactory() : base(TabContentType.Total)
    {
    }


    public bool CanCreateTabForStep(Step step)
    {
        // " TOTAL " becomes "total" after trimming and lowercasing and matches. "totals" or
        // "sub_total" do not, since the check is full equality.
        string r = step.Options?.DeviceControl?.Trim().ToLower() ?? string.Empty;
        if (string.IsNullOrWhiteSpace(r))
        {
            return false;
        }

        return r.Equals("total");
    }

    public TabContentViewModelBase CreateContentViewModel(IDeviceContext deviceContext, Step step,
        EventHandler<Models.EventArgs.ParameterUpdatedEventArgs> parameterUpdatedEventHandler, WizardRoot wizardRoot)
    {
        return new TotalTabContentViewModel(step.Id, step.Name, deviceContext, wizardRoot);
    }

    public TabContentViewModelBase CreateContentViewModel(Guid tabId, string tabName, IDeviceContext deviceContext,
        EventHandler<Models.EventArgs.ParameterUpdatedEventArgs> parameterUpdatedEventHandler, Step step)
    {
        // A caller asking TabService for Total content by tab id and type gets this exception
        // instead of a view model.
        throw new NotSupportedException();
    }
}
