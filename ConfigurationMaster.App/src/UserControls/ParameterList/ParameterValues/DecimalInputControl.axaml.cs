/*
 * Keeps a decimal text box in step with a DecimalInputViewModel taken from the DataContext. Each
 * text change goes to the view model, the box is rewritten with its display value, and an attached
 * flyout shows while the input is errored. Losing focus or the pointer leaving restores the last
 * valid display value and hides the flyout. Initialization sets a flag so that the next text
 * change shows no error.
 */
using System;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;
using Avalonia.Input;
using ConfigurationMaster.App.ViewModels.Inputs;

namespace ConfigurationMaster.App.UserControls.ParameterList.ParameterValues;

public partial class DecimalInputControl : UserControl
{
    /// <summary>
    /// Set during initialization and cleared by the next text change, so text written at load does
    /// not open the error flyout.
    /// </summary>
    private bool _isInitializationChange;

    public DecimalInputControl()
    {
        InitializeComponent();
    }

    internal void TextBox_OnTextChanged(object? sender, TextChangedEventArgs e)
    {
        var textBox = GetTextBox();
        var dataContext = GetDataCantext();

        if (dataContext is null)
        {
            HideError();
            return;
        }

        var text = textBox.Text ?? string.Empty;
        dataContext.SetInput(text);
        // Replaces the typed text with the view model's display value, so the box shows what the
        // view model made of the input.
        SetText(dataContext.DisplayValue);

        if (dataContext.IsErrored && _isInitializationChange == false)
        {
            ShowError();
        }
        else
        {
            HideError();
        }

        // Cleared whether or not an error was shown, so only the first change after initialization
        // is exempt.
        _isInitializationChange = false;
    }

    private void ShowError()
    {
        FlyoutBase.ShowAttachedFlyout(GetTextBox());
    }

    private void HideError()
    {
        FlyoutBase.GetAttachedFlyout(GetTextBox())?.Hide();
    }

    private TextBox GetTextBox()
    {
        // Falls back to a new detached TextBox when the named control is not found, so callers
        // never get null, though text set on it is not displayed.
        return this.FindControl<TextBox>("DecimalTextBox") ?? new TextBox();
    }

    private DecimalInputViewModel? GetDataCantext()
    {
        return this.DataContext is not DecimalInputViewModel dataContext
            ? null
            : dataContext;
    }

    private void StyledElement_OnInitialized(object? sender, EventArgs e)
    {
        _isInitializationChange = true;
        var dataContext = GetDataCantext();

        if (dataContext is null)
        {
            return;
        }

        SetText(dataContext.DisplayValue);
    }

    private void InputElement_OnLostFocus(object? sender, RoutedEventArgs e)
    {
        var dataContext = GetDataCantext();

        if (dataContext is null)
        {
            return;
        }

        // Discards any invalid text still in the box.
        var displayText = dataContext.GetLastValidDisplayValue();

        SetText(displayText);
        HideError();

        // The view model is passed itself as the argument.
        dataContext.OnLostFocus(dataContext);
    }

    private void SetText(string text)
    {
        var textBox = GetTextBox();
        textBox.Text = text;
    }

    private void DecimalTextBox_OnPointerExited(object? sender, PointerEventArgs e)
    {
        var dataContext = GetDataCantext();

        if (dataContext is null)
        {
            return;
        }

        var displayText = dataContext.GetLastValidDisplayValue();

        SetText(displayText);
        HideError();
    }

    private void DecimalTextBox_OnGotFocus(object? sender, GotFocusEventArgs e)
    {
        var dataContext = GetDataCantext();

        if (dataContext is null)
        {
            return;
        }

        dataContext.OnGotFocus(dataContext);
    }
}
