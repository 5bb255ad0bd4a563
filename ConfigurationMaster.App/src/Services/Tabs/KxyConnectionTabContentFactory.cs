/*
 * Decides whether a step gets the KXY connection tab and builds that tab's view model.
 * CanCreateTabForStep matches the step's device control text. Both CreateContentViewModel
 * overloads pass the one injected KxyFunctionResult to each view model they build.
 */
using System;
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.KxyConnection;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.KxyValidation.Model;
using ConfigurationMaster.Model;

namespace ConfigurationMaster.App.Services.Tabs;

/// <summary>
/// Chosen when the trimmed, lowercased device control equals "kxyconnection". The connection tab
/// lays out the mapping the KXY1-M02 validation tab published into the shared function result.
/// </summary>
internal class KxyConnectionTabContentFactory : TabContentFactoryBase, ITabContentFactory
{
    /// <summary>
    /// Set once in the constructor and never replaced, so every connection view model reads the
    /// same instance.
    /// </summary>
    private readonly KxyFunctionResult _functionResult;

    public KxyConnectionTabContentFactory(KxyFunctionResult functionResult) : base(TabContentType.KxyConnection)
    {
        _functionResult = functionResult;
    }

    public bool CanCreateTabForStep(Step step)
    {
        // A null Options or DeviceControl becomes an empty string and is rejected. Padding and
        // case are ignored, so " KxyConnection " matches.
        string r = step.Options?.DeviceControl?.Trim().ToLower() ?? string.Empty;
        if (string.IsNullOrWhiteSpace(r))
        {
            return false;
        }

        return r.Equals("kxyconnection");
    }

    public TabContentViewModelBase CreateContentViewModel(IDeviceContext deviceContext, Step step,
        EventHandler<Models.EventArgs.ParameterUpdatedEventArgs> parameterUpdatedEventHandler, WizardRoot wizardRoot)
    {
        return new KxyConnectionViewModel(step.Id, step.Name, deviceContext, _functionResult);
    }

    /// <summary>
    /// Works without a wizard root; tabId and tabName stand in for the step's Id and Name, and the
    /// step and handler go unused.
    /// </summary>
    public TabContentViewModelBase CreateContentViewModel(Guid tabId, string tabName, IDeviceContext deviceContext,
        EventHandler<Models.EventArgs.ParameterUpdatedEventArgs> parameterUpdatedEventHandler, Step step)
    {
        return new KxyConnectionViewModel(tabId, tabName, deviceContext, _functionResult);
    }
}
