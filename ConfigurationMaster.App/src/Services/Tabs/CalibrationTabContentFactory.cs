/*
 * Builds calibration tab content for steps whose device control name ends in "_cal". TabService
 * picks it either through that step test or by the Сalibration tab content type. Both creation
 * paths build the same view model, and neither passes the wizard root or the step itself on.
 */
using System;
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.Manipulation;
using ConfigurationMaster.Model;

namespace ConfigurationMaster.App.Services.Tabs;

internal class CalibrationTabContentFactory : TabContentFactoryBase, ITabContentFactory
{
    public CalibrationTabContentFactory() : base(TabContentType.Сalibration)
    {
    }

    public bool CanCreateTabForStep(Step step)
    {
        // The name is trimmed and lowercased first, so " Pump_CAL " becomes "pump_cal" and
        // matches. A missing options object or device control name becomes an empty string and is
        // rejected.
        string r = step.Options?.DeviceControl?.Trim().ToLower() ?? string.Empty;
        if (string.IsNullOrWhiteSpace(r))
        {
            return false;
        }

        return r.EndsWith("_cal");
    }

    public TabContentViewModelBase CreateContentViewModel(IDeviceContext deviceContext, Step step,
        EventHandler<Models.EventArgs.ParameterUpdatedEventArgs> parameterUpdatedEventHandler, WizardRoot wizardRoot)
    {
        return new CalibrationTabContentViewModel(step.Id, step.Name, deviceContext, parameterUpdatedEventHandler);
    }

    public TabContentViewModelBase CreateContentViewModel(Guid tabId, string tabName, IDeviceContext deviceContext,
        EventHandler<Models.EventArgs.ParameterUpdatedEventArgs> parameterUpdatedEventHandler, Step step)
    {
        // This overload takes the tab's id and name from the caller instead of from a step. The
        // step argument is ignored.
        return new CalibrationTabContentViewModel(tabId, tabName, deviceContext, parameterUpdatedEventHandler);
    }
}
