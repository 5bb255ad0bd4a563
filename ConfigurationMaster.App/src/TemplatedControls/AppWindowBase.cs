/*
 * Ties a window to its WindowViewModelBase data context. When the first data context arrives, it
 * registers a handler so the view model's close interaction closes the window. On opening, it sets
 * the view model's opacity to 1. On closing, it takes one of two paths: for the main window view
 * model it asks for confirmation in a message box, and otherwise it sets opacity to 0 and delays
 * the real close by 210 ms with a dispatcher timer. Both paths cancel the first close and call
 * Close() again later, and the flags _closeConfirmed and _timerPassed let that second pass
 * through.
 */
using System;
using System.Reactive;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.ReactiveUI;
using Avalonia.Threading;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.ViewModels;
using ConfigurationMaster.Services.Extensions;
using ReactiveUI;
using Window = Avalonia.Controls.Window;

namespace ConfigurationMaster.App.TemplatedControls
{
    public class AppWindowBase<T> : ReactiveWindow<T> where T : class
    {
        private readonly string _className = nameof(AppWindowBase<T>);
        /// <summary>
        /// Set once the user answers Yes, so the re-entered OnClosing skips the dialog and takes
        /// the fade-out path.
        /// </summary>
        private bool _closeConfirmed;
        /// <summary>
        /// Set by the timer tick, so the Close() that follows reaches base.OnClosing instead of
        /// starting another delay.
        /// </summary>
        private bool _timerPassed;

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            if (change.Property == DataContextProperty)
            {
                // Only the first change from null to non-null registers, so swapping one data
                // context for another does not add a second handler.
                if (change.OldValue == null && change.NewValue != null)
                {
                    RegisterCloseInteractionHandler();
                }
            }

            base.OnPropertyChanged(change);
        }

        private void RegisterCloseInteractionHandler()
        {
            var vm = this.GetDataContext<WindowViewModelBase>();

            // Passing the registration to the activation callback disposes it when the window
            // deactivates.
            this.WhenActivated(action =>
                action(vm.CloseInteraction.RegisterHandler(context =>
                {
                    Close();

                    // Setting an output completes the interaction for whoever awaited it on the
                    // view model side.
                    context.SetOutput(Unit.Default);

                    return Task.CompletedTask;
                })));
        }

        protected override void OnOpened(EventArgs e)
        {
            var vm = this.GetDataContext<WindowViewModelBase>();
            vm.SetOpacity(1);
            base.OnOpened(e);
        }

        private WindowViewModelBase GetDataContext()
        {
            return this.GetDataContext<WindowViewModelBase>();
        }

        protected override async void OnClosing(WindowClosingEventArgs closeEvent)
        {
            try
            {
                var vm = GetDataContext();
                if (vm.ConfirmClose && !_closeConfirmed)
                {
                    // Only main window have this featuring
                    if (vm.GetType() != typeof(MainWindowViewModel)) return;

                    // The cancel flag must be set before the first await, because the caller reads
                    // it as soon as this async void method yields.
                    closeEvent.Cancel = true;

                    vm.SetOpacity(0.6);
                    var dialog = await UserControls.MessageBox.Show(Localization.MessageBox.ConfirmClosing,
                        Localization.MessageBox.ClosingTheAppTitle,
                        this);

                    if (dialog == Models.Enum.MessageBoxResult.Yes)
                    {
                        _closeConfirmed = true;
                        // Closing re-enters OnClosing with _closeConfirmed true, which then runs
                        // the fade-out branch.
                        Close();
                    }
                    else
                    {
                        vm.SetOpacity(1);
                        _closeConfirmed = false;
                    }
                }
                else
                {
                    if (!_timerPassed)
                    {
                        closeEvent.Cancel = true;

                        vm.SetOpacity(0);
                        // The window stays open for 210 ms after opacity drops to 0, then the tick
                        // closes it for real.
                        var timer = new DispatcherTimer()
                        {
                            Interval = TimeSpan.FromMilliseconds(210)
                        };

                        timer.Tick += (_, _) =>
                        {
                            _timerPassed = true;
                            timer.Stop();
                            Close();
                        };
                        timer.Start();
                    }
                    else
                    {
                        base.OnClosing(closeEvent);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged rather than rethrown, because an async void method would
                // otherwise raise them on the dispatcher.
                ex.LogException(_className, nameof(OnClosing));
            }
        }
    }
}
