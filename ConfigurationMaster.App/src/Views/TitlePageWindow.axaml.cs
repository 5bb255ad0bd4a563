/*
 * Code-behind of the start window: once activated, it closes itself whenever the view model's
 * mode-selection command emits, and if it closes without a mode chosen it closes the main window
 * too.
 */
using Avalonia.Controls;

using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.TemplatedControls;
using ConfigurationMaster.App.ViewModels.TitlePage;

using ReactiveUI;

using System;
using System.Reactive.Disposables;

namespace ConfigurationMaster.App.Views;

public partial class TitlePageWindow : AppWindowBase<TitlePageViewModel>
{
    public TitlePageWindow()
    {
        InitializeComponent();

        // In design mode the constructor stops here, so no command subscription is made.
        if (Avalonia.Controls.Design.IsDesignMode) return;

        this.WhenActivated((action) => action(ViewModel.SelectModeCommand.Subscribe(Close)));
    }

    protected override void OnClosed(EventArgs e)
    {
        if (!this.GetDataContext<TitlePageViewModel>().IsModeSelected)
        {
            WindowExtensions.GetMainWindow().Close();
        }

        base.OnClosed(e);
    }
}
