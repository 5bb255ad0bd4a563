/*
 * Code-behind for a combo box view. Pressing the value panel, if the view model is editable, opens
 * the view model and shows the panel's attached flyout; a second press, picking an item, or losing
 * focus starts a close. A close first sets the view model's Opacity to 0, then a 300 ms timer
 * hides the flyout and closes the view model.
 */
using Avalonia.Controls;
using Avalonia.Controls.Mixins;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.ReactiveUI;
using Avalonia.Threading;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.ViewModels.Inputs.ComboBox;

namespace ConfigurationMaster.App.UserControls.ParameterList.ParameterValues;

internal partial class ComboboxControl : ReactiveUserControl<ComboBoxViewModel>
{
    /// <summary>
    /// The timer's Tick handler stops it, so each close runs the handler once.
    /// </summary>
    private readonly DispatcherTimer _closeTimer = new()
    {
        Interval = TimeSpan.FromMilliseconds(300),
    };

    public ComboboxControl()
    {
        InitializeComponent();
        PressedMixin.Attach<TextBlock>();
        _closeTimer.Tick += (_, _) =>
        {
            var panel = this.FindControl<Grid>(nameof(ValuePanel));
            if (panel != null)
                FlyoutBase.GetAttachedFlyout(panel)?.Hide();

            if (DataContext != null)
                GetDataContext().Close();

            _closeTimer.Stop();
        };
    }

    private void InputElement_OnPointerPressed(object sender, PointerPressedEventArgs e)
    {
        var panel = this.FindControl<Grid>(nameof(ValuePanel));
        if (panel == null)
            return;

        var val = GetDataContext();
        if(!val.IsEditable)
            return;
        
        // Pressing the panel toggles the flyout: while the view model is open, the press starts
        // the delayed close instead.
        if (!val.IsOpen)
        {
            val.Open();
            FlyoutBase.ShowAttachedFlyout(panel);
            val.Opacity = 1;
            return;
        }

        Close();
    }

    private void MenuItem_OnPointerPressed(object sender, PointerPressedEventArgs e)
    {
        var vm = GetDataContext();
        if (!vm.IsEditable)
            return;
 
        // Each item's TextBlock carries its SelectItemModel as DataContext, and presses from any
        // other sender are ignored.
        if (((sender as TextBlock)?.DataContext is not SelectItemModel newItem))
            return;
 
        vm.SetSelectedItem(newItem);
        Close();
    }

    /// <summary>
    /// Keeps the view model closed when the flyout closes without going through the timer.
    /// </summary>
    private void FlyoutBase_OnClosed(object? sender, EventArgs e)
    {
        GetDataContext().Close();
    }

    private ComboBoxViewModel GetDataContext()
    {
        return this.GetDataContext<ComboBoxViewModel>();
    }

    private void InputElement_OnPointerExited(object? sender, PointerEventArgs e)
    {
    }

    private void Close()
    {
        var vm = GetDataContext();
        vm.Opacity = 0;

        _closeTimer.Start();
    }

    private void ValuePanel_OnLostFocus(object? sender, RoutedEventArgs e)
    {
        Close();
    }
}
