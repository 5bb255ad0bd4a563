/*
 * Decides whether a wizard step gets a Mellelix connection tab and builds that tab's view model.
 * The match is made on the step's device control option. The view model receives the step's id and
 * name, the device context and the wizard root.
 */
using ConfigurationMaster.App.Models.EventArgs;
using ConfigurationMaster.App.Models.Enum;
using System;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;
using ConfigurationMaster.Model;

namespace ConfigurationMaster.App.Services.Tabs;

internal class MellelixConnectionTabContentFactory
    : TabContentFactoryBase, ITabContentFactory
{
    public MellelixConnectionTabContentFactory()
        : base(TabContentType.MellelixConnection)
    {
    }

    public bool CanCreateTabForStep(Step step)
    {
        // Trimming and upper-casing let the literal comparison below ignore surrounding spaces and
        // letter case. A missing Options or DeviceControl yields an empty string, so no tab is
        // created.
        var image = step.Options?.DeviceControl?.Trim().ToUpper() ?? string.Empty;
        if (string.IsNullOrWhiteSpace(image))
        {
            return false;
        }

        return image.Equals("MELLELIX360.01.1.0.0");
    }

    /// <summary>
    /// The parameter-updated handler is accepted but not passed on to the view model.
    /// </summary>
    public TabContentViewModelBase CreateContentViewModel(
        IDeviceContext deviceContext, Step? step,
        EventHandler<ParameterUpdatedEventArgs> parameterUpdatedEventHandler,
        WizardRoot? wizardRoot) => new MellelixConnectionTabContentViewModel(step.Id, step.Name, deviceContext, wizardRoot);

    public TabContentViewModelBase CreateContentViewModel(Guid tabId, string tabName, IDeviceContext deviceContext,
        EventHandler<ParameterUpdatedEventArgs> parameterUpdatedEventHandler, Step step)
    {
        // The connection tab reads the wizard answers, so it can only be built with the wizard root.
        throw new NotSupportedException();
    }
}
