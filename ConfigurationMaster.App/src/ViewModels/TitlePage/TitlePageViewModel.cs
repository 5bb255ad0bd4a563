/*
 * Builds the title page from the wizard definition obtained through the service injector. Show
 * creates one mode view model per configured mode, with a button for each mode button, and turns
 * on close confirmation. Each button's command forwards its function name to SelectModeCommand,
 * which marks a mode as chosen, turns close confirmation off and emits that name. Enable and
 * disable requests are passed down to every mode, so they only take effect after Show has filled
 * Modes.
 */
using Avalonia.Collections;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.Model;
using ConfigurationMaster.Services;
using DynamicData;
using ReactiveUI;
using System.Reactive.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ConfigurationMaster.App.ViewModels.TitlePage
{
    public class TitlePageViewModel : WindowViewModelBase
    {
        private bool _isLoaded;
        private readonly WizardRoot _wizardRoot;

        public bool IsLoaded
        {
            get => _isLoaded;
            set => this.RaiseAndSetIfChanged(ref _isLoaded, value);
        }
        public ReactiveCommand<string, string> SelectModeCommand { get; }
        private AvaloniaList<ModeViewModel> Modes { get; set; }
        internal bool IsModeSelected { get; private set; }

        public TitlePageViewModel()
        {
            _wizardRoot = ServiceInjector.GetService<WizardRoot>();
            Modes = new AvaloniaList<ModeViewModel>();
            ShowMinimizeButton = false;
            ShowMaximazeButton = false;
            // The close button is hidden here and shown again further down the constructor, so it
            // ends up visible.
            ShowCloseButton = false;
            SelectModeCommand = ReactiveCommand.Create<string, string>(param =>
            {
                // Picking a mode clears close confirmation, so the window can close without
                // prompting.
                IsModeSelected = true;
                SetConfirmClose(false);
                return param;
            });
            ShowCloseButton = true;
            ShowBottomBorder = true;
        }

        internal void Show()
        {
            WindowCaption = _wizardRoot.TitlePage.Name;
            // The running index is passed to each mode so that only the first one draws a left
            // border.
            List<ModeViewModel> modes = [];
            var index = 0;
            foreach (TitlePageMode mode in _wizardRoot.TitlePage.Modes)
            {
                var modeDescription = mode.Description ?? string.Empty;
                List<ModeButtonViewModel> buttons = [];
                foreach (var modeButton in mode.Buttons)
                {
                    var btn = CretateButtonViewModel(modeButton);
                    buttons.Add(btn);
                }

                ModeViewModel modeViewModel = new(mode.Id, modeDescription, index, buttons);
                modes.Add(modeViewModel);
                index++;
            }

            // Each call replaces the whole mode list, so calling Show again rebuilds all modes and
            // buttons from the wizard definition.
            Modes = new AvaloniaList<ModeViewModel>(modes);
            SetConfirmClose(true);
        }

        internal void DisableButtons(HashSet<string> disableButtonsFunctions, string reason)
        {
            foreach (var mode in Modes)
            {
                mode.DisableButtons(disableButtonsFunctions, reason);
            }
        }

        internal void EnableButtons(HashSet<string> enableButtonsFunctions)
        {
            foreach (var mode in Modes)
            {
                mode.EnableButtons(enableButtonsFunctions);
            }
        }

        private ModeButtonViewModel CretateButtonViewModel(Button button)
        {
            // The block whose name matches the button function, ignoring case and surrounding
            // whitespace, supplies the button's options. If no block matches, the offline flag
            // stays false.
            var buttonBlock = _wizardRoot.Blocks.FirstOrDefault(x => x.Name.Trim().ToLower().Equals(button.Function.Trim().ToLower()));
            var disableOnlineDevice = false;
            if (buttonBlock?.Options != null && !buttonBlock.Options.Vision.IsEmpty())
                disableOnlineDevice = buttonBlock.Options.Vision.IsFalseString();

            // Every button routes through the shared SelectModeCommand, so all of them share the
            // same selection side effects. The command yields the button's function name.
            var command = ReactiveCommand.CreateFromTask<string>(async () =>
            {
                return await SelectModeCommand.Execute(button.Function);
            });

            return new ModeButtonViewModel(disableOnlineDevice, button.Function, button.Name, command);
        }
    }
}
