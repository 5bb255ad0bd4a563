/*
 * Title-page button that records which wizard function it triggers. It also records whether it
 * should be disabled while the device is offline.
 */
using ConfigurationMaster.App.Extensions;
using ReactiveUI;
using System.Reactive;

namespace ConfigurationMaster.App.ViewModels.TitlePage
{
    public class ModeButtonViewModel : ButtonViewModel
    {
        internal string ButtonFunction { get; }
        internal bool DisableOnDeviceOffline { get; }

        public ModeButtonViewModel(bool disableOnDeviceOffline, string buttonFunction, string buttonText, ReactiveCommand<Unit, string> buttonCommand) 
            : base(buttonText, buttonText, buttonCommand, true, false)
        {
            ButtonFunction = buttonFunction;
            DisableOnDeviceOffline = disableOnDeviceOffline;
        }
    }
}
