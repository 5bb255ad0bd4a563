/*
 * Holds one button per value of ManipulationButtonType and highlights the one that matches the
 * current value of the parameter with uid "1321728". The constructor gives each button a localized
 * title, falling back to the enum name, and a command that raises the supplied handler with that
 * button's type. It then calls UpdateButtons so the highlight is correct from the start. Parameter
 * values 0, 1 and 2 map both ways to Stop, Down and Up. Callers address buttons by type to show,
 * hide, enable, disable or toggle a loader, and a type with no button is ignored.
 */
using Avalonia.Media;
using ConfigurationMaster.App.Constants;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.Localization;
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.App.Models.EventArgs;
using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Values;
using ConfigurationMaster.Model.Constatnts;
using ConfigurationMaster.Services;
using ConfigurationMaster.Services.Extensions;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.Manipulation
{
    internal class ManipulationButtonsViewModel : ViewModelBase
    {
        private readonly EventHandler<ManipulationButtonEventArgs> _onButtonPressed;

        public ObservableCollection<ManipulationButtonViewModel> Buttons { get; }

        /// <summary>
        /// Background for the button whose type matches the current parameter value; every other
        /// button gets InputConstatnts.DefaultButtonBackground.
        /// </summary>
        private readonly IBrush _activeButtonBackground = new SolidColorBrush(Avalonia.Media.Color.Parse("#CFE7F8"), 1); 

        /// <summary>
        /// A type missing from this map falls back to its enum name in the constructor.
        /// </summary>
        private readonly Dictionary<ManipulationButtonType, string> _buttonTitles = new Dictionary<ManipulationButtonType, string>()
        {
            { ManipulationButtonType.Down, Localization.Manipulation.Down },
            { ManipulationButtonType.Up, Localization.Manipulation.Up },
            { ManipulationButtonType.Stop, Localization.Manipulation.Stop },
            { ManipulationButtonType.ResetAccidents, Calibration.ResetAccidents },
        };

        /// <summary>
        /// Maps the raw enum parameter value to a button type; reverse lookups search by value.
        /// </summary>
        private readonly Dictionary<int, ManipulationButtonType> _parameterValueButtonTypesDict = new()
        {
            { 0, ManipulationButtonType.Stop },
            { 1, ManipulationButtonType.Down },
            { 2, ManipulationButtonType.Up }
        };

        public ManipulationButtonsViewModel(EventHandler<ManipulationButtonEventArgs> onButtonPressed, List<ParameterMessageModel> parameters)
        {
            _onButtonPressed = onButtonPressed;

            // Buttons are created in the order in which the returned set enumerates the enum
            // values.
            var buttonTypesArray = GetButtonTypesArray();

            var buttons = new List<ManipulationButtonViewModel>();

            foreach (var manipulationButtonType in buttonTypesArray)
            {
                var buttonText = _buttonTitles.GetValueOrDefault(manipulationButtonType, manipulationButtonType.ToString());
                var buttonDescription = buttonText;
                var buttonCommand = GetButtonCommand(manipulationButtonType);

                // Each button starts visible, enabled and with the default background, and
                // UpdateButtons below applies the highlight.
                var button = new ManipulationButtonViewModel(manipulationButtonType, buttonText, buttonDescription, buttonCommand, true, false, InputConstatnts.DefaultButtonBackground);

                buttons.Add(button);
            }

            Buttons = new ObservableCollection<ManipulationButtonViewModel>(buttons);

            UpdateButtons(parameters);
        }

        private HashSet<ManipulationButtonType> GetButtonTypesArray()
        {
            return Enum.GetValues(typeof(ManipulationButtonType)).Cast<ManipulationButtonType>().ToHashSet();
        }

        public void UpdateButtons(List<ParameterMessageModel> parameters)
        {
            // A missing parameter gives a null value model. That value, or one that is not an
            // EnumValueModel, ends up highlighting Stop, while an enum value outside 0 to 2
            // highlights nothing.
            var button = GetButtonDataByParameterValue(parameters.GetByUid("1321728")?.ParameterValueModel);

            foreach (var item in Buttons)
            {
                // Resetting first ensures that a previously highlighted button loses its color
                // when the value changes.
                item.SetColor(InputConstatnts.DefaultButtonBackground);

                var type = item.ManipulationButtonType;

                // Because the comparison is against a nullable type, a null button matches no item
                // and every button keeps the default color.
                if(type.Equals(button?.ManipulationButtonType))
                {
                    item.SetColor(_activeButtonBackground);
                }
            }
        }

        /// <summary>
        /// Reverse lookup: Up gives 2, Down gives 1 and Stop gives 0; a type with no parameter
        /// value, such as ResetAccidents, also gives 0.
        /// </summary>
        internal int GetParameterValueByButtonType(ManipulationButtonType manipulationButtonType)
        {
            if (!_parameterValueButtonTypesDict.ContainsValue(manipulationButtonType))
            {
                return 0;
            }

            return _parameterValueButtonTypesDict
                .FirstOrDefault(x => x.Value == manipulationButtonType)
                .Key;
        }

        internal ManipulationButtonType GetManipulationButtonTypeByValue(int? paramValue)
        {
            // With no value, Stop is selected; this is how a missing or non-enum parameter comes
            // to highlight Stop.
            if(paramValue is null)
            {
                return ManipulationButtonType.Stop;
            }

            // An unknown value leaves type at the enum's default value.
            _parameterValueButtonTypesDict.TryGetValue(paramValue.Value, out var type);

            return type;
        }

        /// <summary>
        /// Returns null only for an enum value missing from the mapping; for example, a TypedValue
        /// of 2 resolves to Up and returns the Up button.
        /// </summary>
        private ManipulationButtonViewModel GetButtonDataByParameterValue(ValueModelBase parameterValueModel)
        {
            var typedValue = (parameterValueModel as EnumValueModel)?.TypedValue;

            // Without this guard, an unmapped value would reach the TryGetValue default below and
            // highlight the enum's default type.
            if (typedValue is not null && !_parameterValueButtonTypesDict.ContainsKey(typedValue.Value))
            {
                return null;
            }

            var buttonData = GetManipulationButtonTypeByValue(typedValue);

            return GetButton(buttonData);
        }

        public void HideButton(ManipulationButtonType manipulationButtonType)
        {
            var button = GetButton(manipulationButtonType);

            button?.Hide();
        }

        public void ShowButton(ManipulationButtonType manipulationButtonType)
        {
            var button = GetButton(manipulationButtonType);

            button?.Show();
        }

        public void DisableButton(ManipulationButtonType manipulationButtonType, string reason)
        {
            var button = GetButton(manipulationButtonType);

            button?.Disable(reason);
        }

        public void EnableButton(ManipulationButtonType manipulationButtonType)
        {
            var button = GetButton(manipulationButtonType);

            button?.Enable();
        }

        internal void DisableButtons(string reason)
        {
            // Walks every enum value rather than the Buttons list; DisableButton's null check
            // skips any type without a button.
            var buttonTypesArray = GetButtonTypesArray();

            foreach (var button in buttonTypesArray)
            {
                DisableButton(button, reason);
            }
        }

        internal void EnableButtons()
        {
            var buttonTypesArray = GetButtonTypesArray();

            foreach (var button in buttonTypesArray)
            {
                EnableButton(button);
            }
        }

        internal void ShowLoader(ManipulationButtonType manipulationButtonType)
        {
            var button = GetButton(manipulationButtonType);

            button?.ShowLoader();
        }

        internal void HideLoader(ManipulationButtonType manipulationButtonType)
        {
            var button = GetButton(manipulationButtonType);

            button?.HideLoader();
        }

        /// <summary>
        /// Returns the first button of the given type or null, and every action above does nothing
        /// when it receives null.
        /// </summary>
        private ManipulationButtonViewModel GetButton(ManipulationButtonType manipulationButtonType)
        {
            return Buttons.FirstOrDefault(x => x.ManipulationButtonType == manipulationButtonType);
        }

        /// <summary>
        /// The command calls the handler synchronously with this view model as the sender, then
        /// completes with the pressed type as its result.
        /// </summary>
        private ReactiveCommand<Unit, ManipulationButtonType> GetButtonCommand(ManipulationButtonType type)
        {
            return ReactiveCommand.CreateFromTask(() =>
            {
                var eventArgs = new ManipulationButtonEventArgs(type);

                _onButtonPressed.Invoke(this, eventArgs);

                return Task.FromResult(type);
            });
        }
    }
}
