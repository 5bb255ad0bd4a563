/*
 * Main window that hooks two view-model interactions while active: one shows a modal title-page
 * dialog and returns its string, the other moves and raises this window at a given point.
 */
using System;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Interactivity;
using Avalonia.Threading;
using ConfigurationMaster.App.TemplatedControls;
using ConfigurationMaster.App.ViewModels;
using ReactiveUI;

namespace ConfigurationMaster.App.Views;

public partial class MainWindow : AppWindowBase<MainWindowViewModel>
{
    public MainWindow()
    {
        InitializeComponent();
        // Each registration is passed to the activation callback so the handler is removed on
        // deactivation; ViewModel is assumed set by then.
        this.WhenActivated(action =>
        {
            action(ViewModel!.TitlePageInteraction.RegisterHandler(ShowTitlePageAsync));
            action(ViewModel.BringToFrontInteraction.RegisterHandler(context =>
            {
                // The UI work is queued without awaiting, so the output below is set before the
                // window actually moves.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    // The window moves to the configurator's point. Briefly setting Topmost lifts it
                    // above others before activation, and clearing it afterwards keeps it from
                    // staying on top.
                    Position = new PixelPoint((int)context.Input.X, (int)context.Input.Y);
                    Topmost = true;
                    Activate();
                    Topmost = false;
                });
                context.SetOutput(new System.Reactive.Unit());
            }));
        });
    }

    private async Task ShowTitlePageAsync(IInteractionContext<ViewModels.TitlePage.TitlePageViewModel, string> interactionContext)
    {
        var dialog = new TitlePageWindow();
        dialog.DataContext = interactionContext.Input;
        
        // A dialog closed without a result yields null, which becomes an empty string so callers
        // never receive null.
        var result = await dialog.ShowDialog<string>(this) ?? string.Empty;
        interactionContext.SetOutput(result);
    }
}
