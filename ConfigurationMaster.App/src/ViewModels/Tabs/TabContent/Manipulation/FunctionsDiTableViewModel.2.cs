/*
 * Builds and refreshes a read-only table of digital-input function parameters. Update keeps the
 * parameters whose uid is in FunctionsDiParameterUids and reads a bit mask from the parameter with
 * uid "1396992". It then walks the uid list in order, showing each parameter's enum title when its
 * bit is '1' and the localized NoSignal text otherwise. Rows are matched by parameter Id, so a
 * later call reuses an existing row's value view model instead of adding a new row. The
 * constructor runs Update once so the table is filled as soon as it is created.
 */
using ConfigurationMaster.App.Constants;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.Localization;
using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.App.ViewModels.ParameterTable;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Constatnts;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.Manipulation
{
    internal class FunctionsDiTableViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts empty and grows across Update calls; rows are looked up by parameter Id, so
        /// repeated updates change values in place rather than rebuilding the list.
        /// </summary>
        private ParameterTableViewModel TableViewModel { get; } = new ParameterTableViewModel(new List<ParameterTableItemViewModel>());

        internal FunctionsDiTableViewModel(List<ParameterMessageModel> parameters)
        {
            Update(parameters);
        }

        internal void Update(List<ParameterMessageModel> parameters)
        {
            var functionsDiParams = parameters.Where(x => ManipulationConstatnts.FunctionsDiParameterUids.Contains(x.Uid)).Select(p => p).ToList();

            var lockSensorStateHexValueParam = parameters.FirstOrDefault(p => p.Uid.Equals("1396992"));
            // A missing mask parameter falls back to 0, a mask with no bits set.
            var lockSensorStateHexValue = lockSensorStateHexValueParam?.ParameterValueModel.GetUlongValue() ?? 0;

            // The character at index i of this string is read as the flag for the i-th uid in
            // FunctionsDiParameterUids, and the uid count is passed along with the value.
            var lockSensorStateHexValueBinaryReverse = lockSensorStateHexValue.ToBinaryReverse(ManipulationConstatnts.FunctionsDiParameterUids.Count);

            // The loop position ties each uid to the mask character at the same position, so the
            // enumeration order of the uid collection decides which bit belongs to which row.
            for (int i = 0; i < ManipulationConstatnts.FunctionsDiParameterUids.Count; i++)
            {
                var paramUid = ManipulationConstatnts.FunctionsDiParameterUids.ElementAt(i);
                var param = functionsDiParams.FirstOrDefault(x => x.Uid == paramUid);

                if (param is null)
                {
                    return;
                }

                // Worked example: for the string "101", the uids at positions 0 and 2 get their
                // enum titles and the one at position 1 shows NoSignal; an index past the end of
                // the string also counts as no signal.
                var hasValue = i < lockSensorStateHexValueBinaryReverse.Length && lockSensorStateHexValueBinaryReverse[i] == '1'; 

                var displayValue = param.ParameterValueModel.GetEnumValueTitle();

                if(!hasValue)
                {
                    displayValue = Localization.Manipulation.NoSignal;
                }

                var tableItem = TableViewModel.GetItem(param.Id);

                // A new row gets a non-editable string input that holds the display text; an
                // existing row keeps its view model and only receives the new text.
                var parameterValueViewModel = new StringInputViewModel(displayValue, false); 
                if (tableItem is null)
                {
                    tableItem = new(param.Id, param.Name, param.FullName, parameterValueViewModel, string.Empty);
                    TableViewModel.Add(tableItem);
                }
                else
                {
                    parameterValueViewModel = tableItem.ParameterValue as StringInputViewModel ?? new(displayValue, false); 
                    parameterValueViewModel.SetValue(displayValue);
                }
            }

            // Every row, new or reused, is made read-only at the end of each pass, with
            // Controls.ReadOnly as the reason.
            foreach (var item in TableViewModel.Items)
            {
                item.ParameterValue.Disable(Controls.ReadOnly);
            }
        }
    }
}
