/*
 * Keeps a text box and an IntegerInputViewModel data context in step. Each text change goes to the
 * view model through SetInput, the box is rewritten with the view model's DisplayValue, and an
 * attached flyout is shown while the view model reports an error. Losing focus or the pointer
 * leaving puts back the last valid display value and hides the flyout. A flag set during
 * initialization keeps the first text change from showing the flyout.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using ConfigurationMaster.App.ViewModels.Inputs;

namespace ConfigurationMaster.App.UserControls.ParameterList.ParameterValues;

public partial class IntegerInputControl : UserControl
{
    /// <summary>
    /// Set on initialization and cleared at the end of the next text change, so the change that
    /// loads the initial value never shows the error flyout.
    /// </summary>
    private bool _isInitializationChange;

    public IntegerInputControl()
    {
        InitializeComponent();
    }

    internal void TextBox_OnTextChanged(object? sender, TextChangedEventArgs e)
    {
        var textBox = GetTextBox();

        var dataContext = GetDataContext();
        if (dataContext == null)
        {
            HideError();
            return;
        }

        var text = textBox.Text ?? string.Empty;
        dataContext.SetInput(text);

        // The box ends up showing what the view model reports after parsing, not the raw typed
        // text.
        SetText(dataContext.DisplayValue);

        if (dataContext.IsErrored && _isInitializationChange == false)
        {
            ShowError();
        }
        else
        {
            HideError();
        }

        _isInitializationChange = false;
    }

    private void ShowError()
    {
        Avalonia.Controls.Primitives.FlyoutBase.ShowAttachedFlyout(GetTextBox());
    }

    private void HideError()
    {
        Avalonia.Controls.Primitives.FlyoutBase.GetAttachedFlyout(GetTextBox())?.Hide();
    }

    private TextBox GetTextBox()
    {
        // With no child named TextBox, callers get a new detached box instead of null, so their
        // reads and writes reach nothing on screen.
        return this.FindControl<TextBox>("TextBox") ?? new TextBox();
    }

    private IntegerInputViewModel? GetDataContext()
    {
        return DataContext as IntegerInputViewModel;
    }

    private void StyledElement_OnInitialized(object? sender, EventArgs e)
    {
        _isInitializationChange = true;
        var viewModel = GetDataContext();
        if (viewModel == null)
        {
            return;
        }
        SetText(viewModel.DisplayValue);
    }

    private void InputElement_OnLostFocus(object? sender, RoutedEventArgs e)
    {
        var viewModel = GetDataContext();
        if (viewModel == null)
        {
            return;
        }
        
        // Invalid text left in the box is dropped here and the view model's last valid value is
        // put back.
        var displayValue = viewModel.GetLastValidDisplayValue();
        SetText(displayValue);

        HideError();
    }
    
    private void SetText(string text)
    {
        var textBox = GetTextBox();
        textBox.Text = text;
    }
    
    /// <summary>
    /// Does the same revert as losing focus, but when the pointer leaves the control.
    /// </summary>
    private void DecimalTextBox_OnPointerExited(object? sender, PointerEventArgs e)
    {
        var viewModel = GetDataContext();
        if (viewModel == null)
        {
            return;
        }

        var displayValue = viewModel.GetLastValidDisplayValue();
        SetText(displayValue);

        HideError();
    }

    private void TextBox_OnGotFocus(object? sender, GotFocusEventArgs e)
    {
        var _ = GetDataContext();
    }
}
