/*
 * Base for view models that back windows. It holds the caption, opacity, close-confirmation flag
 * and title-bar button visibility. CloseCommand asks the view to close the window through
 * CloseInteraction, and the view must register a handler for that interaction.
 */
using ConfigurationMaster.App.Localization;
using DynamicData;
using ReactiveUI;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ConfigurationMaster.App.ViewModels
{
    public class WindowViewModelBase : ViewModelBase
    {
        private string _windowCaption;
        /// <summary>
        /// Opacity starts at 0 until SetOpacity is called.
        /// </summary>
        private double _windowOpacity;
        private bool _confirmClose;


        public string WindowCaption
        {
            get => _windowCaption;
            protected set => this.RaiseAndSetIfChanged(ref _windowCaption, value);
        }

        public double WindowOpacity
        {
            get => _windowOpacity;
            protected set => this.RaiseAndSetIfChanged(ref _windowOpacity, value);
        }

        public bool ConfirmClose 
        {
            get => _confirmClose;
            private set => this.RaiseAndSetIfChanged(ref _confirmClose, value);
        }

        public bool ShowBottomBorder { get; protected set; }
        public bool ShowMinimizeButton { get; protected set; }
        public bool ShowMaximazeButton { get; protected set; }
        public bool ShowCloseButton { get; protected set; }
        public ICommand CloseCommand { get; }

        public Interaction<Unit, Unit> CloseInteraction { get; } = new Interaction<Unit, Unit>();
                       
        /// <summary>
        /// These defaults are a captioned window with all title-bar buttons shown and no bottom
        /// border. Derived constructors run afterwards and override what they need.
        /// </summary>
        protected WindowViewModelBase()
        {
            ShowBottomBorder = false;
            _windowCaption = Controls.ConfigurationMaster;
            WindowCaption = _windowCaption;
            ShowMinimizeButton = true;
            ShowMaximazeButton = true;
            ShowCloseButton = true;
            CloseCommand = ReactiveCommand.CreateFromTask(Close);
        }

        public void SetOpacity(double val)
        {
            WindowOpacity = val;
        }

        private async Task Close()
        {
            // The command completes only after the view's registered handler for this interaction
            // has finished.
            await CloseInteraction.Handle(Unit.Default);
        }

        /// <summary>
        /// TitlePageViewModel sets this to true after Show and to false once a mode is selected.
        /// </summary>
        internal void SetConfirmClose(bool value)
        {
            ConfirmClose = value;
        }
    }
}
