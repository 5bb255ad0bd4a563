/*
 * Runs the safety function against the wizard's current parameter values and reports the result.
 * Update loads the function definition and its localization from embedded JSON. It turns each
 * wizard parameter that the definition lists as an input into a typed value, writes those onto a
 * fresh KxyFunction by reflection and executes it. It then reads the DI/DO mapping outputs back by
 * reflection, publishes them through the KxyFunctionResult given to the constructor, and turns the
 * IsBadConf bitmask into Russian error texts. Inputs must be applied before Execute, and outputs
 * read only after it.
 */
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.App.Services;
using ConfigurationMaster.Model;
using ReactiveUI;
using System.Collections.Generic;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.KxyValidation.Model;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.KxyValidation;

public class KxyValidationViewModel : TabContentViewModelBase
{
        private bool _isValid;
        /// <summary>
        /// Starts empty, so HasConfigurationErrors is false until Update first runs.
        /// </summary>
        private List<string> _configurationErrors = new List<string>();
        private readonly WizardRoot _wizardRoot;
        private readonly KxyFunctionResult _functionResult;

        public List<string> ConfigurationErrors
        {
                get => _configurationErrors;
                private set
                {
                        this.RaiseAndSetIfChanged(ref _configurationErrors, value);
                        // HasConfigurationErrors is computed from the list, so its change must be
                        // raised here or bound views would keep the old value.
                        this.RaisePropertyChanged(nameof(HasConfigurationErrors));
                }
        }

        public bool HasConfigurationErrors => ConfigurationErrors.Count > 0;

        public bool IsValid
        {
                get => _isValid;
                private set => this.RaiseAndSetIfChanged(ref _isValid, value);
        }

        public KxyValidationViewModel(Guid tabId,
                string tabName,
                IDeviceContext deviceContext,
                WizardRoot wizardRoot,
                KxyFunctionResult functionResult) : base(tabId, tabName, TabContentType.KxyValidation, deviceContext)
        {
                _wizardRoot = wizardRoot;
                _functionResult = functionResult;
                // Runs on each showing, so the result reflects the answers given up to then.
                TabShowed += (_, _) => Update();
        }

        public void Update()
        {
                // Both resources are parsed again on every Update; a missing resource makes the
                // loader throw FileNotFoundException.
                var functionConfiguration = FunctionConfigurationLoader.LoadFromResource("ViewModels.Tabs.TabContent.KxyValidation.KXY1-M02_function.json");
                var functionLocalization = FunctionLocalizationLoader.LoadFromResource("ViewModels.Tabs.TabContent.KxyValidation.KXY1-M02_function_loc.json");

                var inputParams = _wizardRoot.GetAllParameters()
                        .Select(p =>
                        {
                                // Wizard parameters are matched to definition inputs by id. Inputs
                                // without a ParameterId never match, and wizard parameters absent
                                // from the definition become null and are filtered out below.
                                var configParam = functionConfiguration.Inputs.FirstOrDefault(ip => ip.ParameterId != null && ip.ParameterId == p.Id);
                                if (configParam == null) return null;

                                // Enumerated parameters pass their selected option as text and
                                // others their raw value; the definition's type string later
                                // decides how TypedValue converts it.
                                return new InputParameter
                                {
                                        ParameterId = p.Id,
                                        Value = p.EnumValues.Count > 0
                                                ? p.SelectedOption.ToString()
                                                : p.Value?.ToString(),
                                        Type = configParam.Type
                                };
                        })
                        .Where(p => p != null)
                        .Select(p => p!)
                        .ToList();

                
                var func = new KxyFunction { Enable = true };
                ApplyInputValues(func, functionConfiguration, inputParams);
                func.Execute();

                var fnType = typeof(KxyFunction);
                var diSignals = new List<KxySignal>();
                var doSignals = new List<KxySignal>();

                foreach (var o in functionConfiguration.Outputs.Where(o =>
                        o.Name.StartsWith("map_DI_", StringComparison.OrdinalIgnoreCase) ||
                        o.Name.StartsWith("map_DO_", StringComparison.OrdinalIgnoreCase)))
                {
                        // The output name doubles as a property name, matched ignoring case.
                        var physProp = fnType.GetProperty(o.Name,
                                System.Reflection.BindingFlags.Public |
                                System.Reflection.BindingFlags.Instance |
                                System.Reflection.BindingFlags.IgnoreCase);
                        if (physProp is null) continue;

                        // The property must hold a uint for this unboxing cast. Zero means the
                        // signal is not mapped to any terminal, and it is skipped.
                        uint physNum = (uint)physProp.GetValue(func)!;
                        if (physNum == 0) continue;

                        bool isDi = o.Name.StartsWith("map_DI_", StringComparison.OrdinalIgnoreCase);
                        string prefix = isDi ? "Name_DI_" : "Name_DO_";
                        // The logical number comes from the property named after the physical one,
                        // padded to two digits: physical 3 on a DI output looks up Name_DI_03.
                        // Without such a property, the physical number serves as the logical
                        // index.
                        var logicalProp = fnType.GetProperty($"{prefix}{physNum:D2}",
                                System.Reflection.BindingFlags.Public |
                                System.Reflection.BindingFlags.Instance |
                                System.Reflection.BindingFlags.IgnoreCase);

                        uint logicalNum = logicalProp != null ? (uint)logicalProp.GetValue(func)! : physNum;

                        var signal = new KxySignal
                        {
                                Name = o.Name,
                                Loc = o.Loc,
                                Value = physNum,
                                LogicalIndex = logicalNum
                        };

                        if (isDi) diSignals.Add(signal);
                        else doSignals.Add(signal);
                }

                // Replaces both lists together, so readers of the result see only this run's
                // mapping.
                _functionResult.Update(diSignals, doSignals);
                var errors = GetErrorsList(func.IsBadConf, functionLocalization); 
                ConfigurationErrors = errors;
                // Valid only when no bit is set, even though the error list below is never empty.
                IsValid = func.IsBadConf == 0;
        }

        private static List<string> GetErrorsList(uint errors, FunctionLocalization localization)
        {
                // A zero mask yields no keys, so the isBadConf0 text is shown instead. Only the
                // Russian table is used, and a key missing from it throws KeyNotFoundException.
                var errorKeys = GetErrorBits(errors).ToList();
                if (errorKeys.Count == 0)
                        return [localization.Ru["isBadConf0"]];

                return errorKeys.Select(b => localization.Ru[b]).ToList();
        }

        private static IEnumerable<string> GetErrorBits(uint errors)
        {
                // Walks all 32 bits from the lowest: a mask of 5 yields isBadConf0 and then
                // isBadConf2.
                for (int bit = 0; bit < 32; bit++)
                {
                        if (((errors >> bit) & 1) == 1)
                                yield return "isBadConf" + bit;
                }
        }

        private static void ApplyInputValues(KxyFunction func, FunctionConfiguration config, List<InputParameter> input)
        {
                var fnType = typeof(KxyFunction);

                foreach (var src in input)
                {
                        // Looks up the same descriptor again to get the function property name to
                        // write.
                        var desc = config.Inputs.FirstOrDefault(p => p.ParameterId == src.ParameterId);
                        if (desc is null) continue;

                        var prop = fnType.GetProperty(desc.Name,
                                System.Reflection.BindingFlags.Public |
                                System.Reflection.BindingFlags.Instance |
                                System.Reflection.BindingFlags.IgnoreCase);

                        // Inputs whose name matches no public property are skipped. A matching
                        // property receives the converted value, whose type must suit it.
                        if (prop != null)
                                prop.SetValue(func, src.TypedValue);
                }
        }
}
