/*
 * Collects the parameters for the summary tab and turns them into export rows labelled with step
 * and parameter names. The parameters come from every step of the active block, up to and
 * including the first step whose DeviceControl option is "total".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ConfigurationMaster.App.Models;
using ConfigurationMaster.App.Services;
using ConfigurationMaster.App.ViewModels.ParameterList;
using ConfigurationMaster.Model;
using ReactiveUI;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent;

public class TotalTabContentViewModel : TabContentViewModelBase
{
    private readonly IDeviceContext _deviceContext;
    private readonly WizardRoot _wizardRoot;

    internal List<Parameter> ParametersList
    {
        get => _parametersList;
        private set => this.RaiseAndSetIfChanged(ref _parametersList, value);
    }

    private List<Parameter> _parametersList = new();
    
    public TotalTabContentViewModel(Guid tabId, string tabName, IDeviceContext deviceContext, WizardRoot wizardRoot) :
        base(tabId, tabName, Models.Enum.TabContentType.Total, deviceContext)
    {
        _deviceContext = deviceContext;
        _wizardRoot = wizardRoot;
    }

    /// <summary>
    /// A null block leaves the previous list. A step is replaced by its tree step when GetTreeStep
    /// returns one, and such a step never ends the loop. Otherwise the step is kept, and if its
    /// DeviceControl equals "total" ignoring case, later steps are left out.
    /// </summary>
    public void UpdateParameters(Block? activeBlock)
    {
        if (activeBlock == null)
        {
            return;
        }
        
        var treeSteps = new List<Model.Step>();

        foreach (var step in activeBlock.Steps)
        {
            var treeStep = step.GetTreeStep();

            if (treeStep != null)
            {
                treeSteps.Add(treeStep);
                continue;
            }
            
            treeSteps.Add(step);
            
            if (step.Options?.DeviceControl != null && step.Options.DeviceControl.Equals("total", StringComparison.CurrentCultureIgnoreCase))
                break;
        }
        
        var parameters = treeSteps.SelectMany(s => s.Parameters).ToList();
        
        // A new list instance is assigned, so the change is raised on each call with a block.
        ParametersList = parameters;
    }
    
    internal override List<ParameterExportModel> GetParametersForExport()
    {
        // The label is NameWithGroup, as the tab shows it, e.g. "Setup - Speed"; a null value
        // exports as an empty string.
        return ParametersList.Select(p => new ParameterExportModel(null, p.NameWithGroup, p.Value ?? string.Empty)).ToList();
    }
}
