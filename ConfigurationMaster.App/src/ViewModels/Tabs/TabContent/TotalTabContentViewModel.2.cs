using System;
using System.Collections.Generic;
using System.Linq;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.Models;
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.App.Models.EventArgs;
using ConfigurationMaster.App.Services;
using ConfigurationMaster.Model;
using ReactiveUI;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent;

/// <summary>
/// Gathers the parameters of the active block's steps, up to and including the first plain step
/// marked for the total device control, and exposes them for display and export.
/// </summary>
public class TotalTabContentViewModel : TabContentViewModelBase
{
    private readonly IDeviceContext _deviceContext;
    private readonly WizardRoot _wizardRoot;

    /// <summary>
    /// The setter raises a change notification, so replacing the whole list refreshes anything
    /// bound to it.
    /// </summary>
    internal List<Parameter> ParametersList { get => _parametersList; private set => this.RaiseAndSetIfChanged(ref _parametersList, value); }
    
        private List<Parameter> _parametersList = new();

    public TotalTabContentViewModel(Guid tabId, string tabName, IDeviceContext deviceContext, WizardRoot wizardRoot) : base(tabId, tabName, TabContentType.Total, deviceContext)
    {
        _deviceContext = deviceContext;
        _wizardRoot = wizardRoot;
    }
    
    public void UpdateParameters(Block? activeBlock)
    {
        // A null block leaves the previous ParametersList in place.
        if (activeBlock == null)
        {
            return;
        }
            
        var steps = new List<Step>();

        foreach (var s in activeBlock.Steps)
        {
            // A step that has a tree version contributes that version and never ends the loop.
            // Only plain steps are checked for the stop marker.
            var treeStep = s.GetTreeStep();
            if (treeStep != null)
            {
                steps.Add(treeStep);
            }
            else
            {
                steps.Add(s);
                var options = s.Options;
                    
                // The matching step is added before the break, so its parameters are included. The
                // comparison ignores case under the current culture.
                if (options?.DeviceControl != null && s.Options.DeviceControl.Equals("total", StringComparison.CurrentCultureIgnoreCase))
                {
                    break;
                }
            }
                
        }
        List<Parameter> stepsParams = steps.SelectMany(s => s.Parameters).ToList();
            
        ParametersList = stepsParams;
    }

    internal override List<ParameterExportModel> GetParametersForExport()
    {
        // Each export row is named "StepName - NameWithGroup". A null value is exported as an
        // empty string.
        return ParametersList.Select(p => new ParameterExportModel(null, p.Step.Name + " - " + p.NameWithGroup, p.Value ?? string.Empty)).ToList();
    }
}
