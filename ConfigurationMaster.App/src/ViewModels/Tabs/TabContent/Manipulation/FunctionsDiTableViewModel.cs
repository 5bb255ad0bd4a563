/*
 * Fills a read-only table with one row per uid in ManipulationConstatnts.FunctionsDiParameterUids,
 * showing each function's enum value title or a no-signal text. Presence comes from one state
 * parameter, whose value is turned into a reversed binary string in which character i flags the
 * i-th uid. Update can run repeatedly, because existing rows are found by parameter id and updated
 * in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.Localization;
using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.App.ViewModels.ParameterTable;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Constatnts;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.Manipulation;

internal class FunctionsDiTableViewModel : ViewModelBase
{
    private ParameterTableViewModel TableViewModel { get; } = new(new List<ParameterTableItemViewModel>());

    internal FunctionsDiTableViewModel(List<ParameterMessageModel> parameters)
    {
        Update(parameters);
    }

    internal void Update(List<ParameterMessageModel> parameters)
    {
        var filteredParameters = parameters.Where(x => ManipulationConstatnts.FunctionsDiParameterUids.Contains(x.Uid)).Select(p => p).ToList();
        
        // The state parameter has a fixed uid; without it the state counts as 0.
        var stateParameter = parameters.FirstOrDefault(p => p.Uid.Equals("1396992"));

        var state = stateParameter?.ParameterValueModel.GetUlongValue() ?? 0;
        
        var reverseBinaryState = state.ToBinaryReverse(ManipulationConstatnts.FunctionsDiParameterUids.Count);
        
        // Rows follow the enumeration order of the uid set.
        for (var i = 0; i < ManipulationConstatnts.FunctionsDiParameterUids.Count; i++)
        {
            var paramUid = ManipulationConstatnts.FunctionsDiParameterUids.ElementAt(i);

            var parameter = filteredParameters.FirstOrDefault(x => x.Uid == paramUid);

            // A missing uid ends the call at once, so later uids keep their old rows and the
            // read-only pass below does not run.
            if (parameter is null)
            {
                return;
            }

            // A string shorter than the uid count marks the rest as no signal: with "10" and three
            // uids, the first is present and the second and third show NoSignal.
            var isPresent = i < reverseBinaryState.Length && reverseBinaryState[i] == '1';

            var valueString = parameter.ParameterValueModel.GetEnumValueTitle();

            if (!isPresent)
            {
                valueString = Localization.Manipulation.NoSignal;
            }
            
            var function = TableViewModel.GetItem(parameter.Id);
            var valueViewModel = new StringInputViewModel(valueString, false);
            
            // A row is added once; later calls reuse its StringInputViewModel and change the text
            // through SetValue.
            if (function is null)
            {
                function = new ParameterTableItemViewModel(parameter.Id, parameter.Name, parameter.FullName, valueViewModel, string.Empty);
                
                TableViewModel.Add(function);
            }
            else
            {
                valueViewModel = function.ParameterValue as StringInputViewModel ?? new StringInputViewModel(valueString, false);
                
                valueViewModel.SetValue(valueString);
            }
        }

        // Every row, old or new, is disabled with the ReadOnly text on each call.
        foreach (var item in TableViewModel.Items)
        {
            item.ParameterValue.Disable(Localization.Controls.ReadOnly);
        }
    }
}
