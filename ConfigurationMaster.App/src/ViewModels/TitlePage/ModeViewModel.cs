/*
 * Groups the buttons of one title-page mode and tracks whether the whole mode is disabled. It
 * enables or disables its buttons by matching their function names against a set. The mode's
 * Disabled flag follows the state of its buttons.
 */
using Avalonia;
using Avalonia.Collections;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.Model;
using DynamicData;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ConfigurationMaster.App.ViewModels.TitlePage
{
    public class ModeViewModel : ViewModelBase
    {
        private bool _disabled;

        public string Text { get; set; }
        internal Guid Id { get; set; }
        public Thickness BorderThickness { get; set; }
        private AvaloniaList<ModeButtonViewModel> Buttons { get; }
        internal bool Disabled
        {
            get => _disabled;
            private set => this.RaiseAndSetIfChanged(ref _disabled, value);
        }

        public ModeViewModel(Guid id, string text, int index, List<ModeButtonViewModel> modeBtns)
        {
            Id = id;
            Text = text;
            Thickness firstThickness = new(1, 1, 1, 1);
            Thickness restThickness = new Thickness(0, 1, 1, 1);
            // Avalonia thickness is (left, top, right, bottom). Modes after the first drop their
            // left edge, so adjacent borders do not draw twice.
            BorderThickness = index == 0 ? firstThickness : restThickness;
            Buttons = new AvaloniaList<ModeButtonViewModel>(modeBtns);
        }

        internal void DisableButtons(HashSet<string> disabledButtonFunctions, string reason)
        {
            foreach (var button in Buttons)
            {
                // Function names are compared after trimming and lowercasing. For example, "
                // Calibrate " matches "calibrate".
                if (disabledButtonFunctions.Any(str => button.ButtonFunction.Trim().ToLower().Equals(str.Trim().ToLower())))
                {
                    button.Disable(reason);
                    button.SetToolTip(reason);
                }                    
            }

            // The mode becomes disabled only when every button is disabled. All returns true for
            // an empty list, so a mode with no buttons is disabled by any call to this method.
            if (Buttons.All(x => x.Disabled == true))
                Disabled = true;
        }

        internal void EnableButtons(HashSet<string> enableButtonFunctions)
        {
            foreach (var button in Buttons)
            {
                if (enableButtonFunctions.Any(str => button.ButtonFunction.Trim().ToLower().Equals(str.Trim().ToLower())))
                {
                    button.Enable();
                    button.SetToolTip(button.ToolTip);
                }
                    
            }

            // The mode is re-enabled once at least one of its buttons is enabled; an empty button
            // list also re-enables it.
            if (Buttons.Count == 0 || Buttons.Any(x => x.Disabled != true))
                Disabled = false;
        }
    }
}
