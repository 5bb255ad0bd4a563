using System;
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.KxyValidation;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.KxyValidation.Model;
using ConfigurationMaster.Model;

namespace ConfigurationMaster.App.Services.Tabs;

/// <summary>
/// Chosen when the trimmed, lowercased device control equals "kxyvalidation". The validation tab
/// publishes its mapping into the function result it shares with the KXY1-M02 connection tab.
/// </summary>
internal class KxyValidationTabContentFactory : TabContentFactoryBase, ITabContentFactory
{
    private readonly KxyFunctionResult _functionResult;

    public KxyValidationTabContentFactory(KxyFunctionResult functionResult) : base(TabContentType.KxyValidation)
    {
        _functionResult = functionResult;
    }

    public bool CanCreateTabForStep(Step step)
    {
        string r = step.Options?.DeviceControl?.Trim().ToLower() ?? string.Empty;
        if (string.IsNullOrWhiteSpace(r))
        {
            return false;
        }

        return r.Equals("kxyvalidation");
    }

    public TabContentViewModelBase CreateContentViewModel(IDeviceContext deviceContext, Step step,
        EventHandler<Models.EventArgs.ParameterUpdatedEventArgs> parameterUpdatedEventHandler, WizardRoot wizardRoot)
    {
        return new KxyValidationViewModel(step.Id, step.Name, deviceContext, wizardRoot, _functionResult);
    }

    public TabContentViewModelBase CreateContentViewModel(Guid tabId, string tabName, IDeviceContext deviceContext,
        EventHandler<Models.EventArgs.ParameterUpdatedEventArgs> parameterUpdatedEventHandler, Step step)
    {
        // The validation reads the wizard answers, so it can only be built with the wizard root.
        throw new NotSupportedException();
    }
}
