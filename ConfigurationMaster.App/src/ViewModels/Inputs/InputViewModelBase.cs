/*
 * Base for the inputs shown in parameter rows. It holds the editable flag with an optional disable
 * reason, a tooltip that subclasses set, a background brush, and focus and value-change events.
 * Subclasses implement change detection, revert and setting a value from a string, and they raise
 * ValueChanged through OnValueChanged.
 */
using System;
using Avalonia.Media;
using ConfigurationMaster.App.Constants;
using ConfigurationMaster.App.Models;
using ConfigurationMaster.App.Models.EventArgs;
using ReactiveUI;

namespace ConfigurationMaster.App.ViewModels.Inputs;

public abstract class InputViewModelBase : ViewModelBase
{
    private bool _isEditable;

    public bool IsEditable
    {
        get => _isEditable;
        set => this.RaiseAndSetIfChanged(ref _isEditable, value);
    }

    internal string DisableReason
    {
        get => _disableReason;
        private set => this.RaiseAndSetIfChanged(ref _disableReason, value);
    }

    private string _disableReason = string.Empty;

    public string ToolTip
    {
        get => _toolTip;
        protected set => this.RaiseAndSetIfChanged(ref _toolTip, value);
    }

    private string _toolTip = string.Empty;

    public IBrush BackgroundColor
    {
        get => _backgroundColor;
        private set => this.RaiseAndSetIfChanged(ref _backgroundColor, value);
    }

    private IBrush _backgroundColor;

    internal event EventHandler<InputViewModelBase>? LostFocus;
    internal event EventHandler<InputViewModelBase>? GotFocus;
    internal event EventHandler<ValueChangedEventArgs>? ValueChanged;

    /// <summary>
    /// Each backing field is assigned before its property, so the property set raises nothing and
    /// only keeps both in sync; a read-only input starts with the disabled background.
    /// </summary>
    protected InputViewModelBase(bool isEditable)
    {
        DisableReason = string.Empty;
        IsEditable = isEditable;
        _backgroundColor = InputConstatnts.InputBackground;
        BackgroundColor = InputConstatnts.InputBackground;
        if (isEditable == false)
        {
            _backgroundColor = InputConstatnts.DisableInputBackground;
            BackgroundColor = InputConstatnts.DisableInputBackground;
        }
    }

    /// <summary>
    /// Disable and Enable change only IsEditable and the reason; the background brush changes only
    /// through SetBackgroundBrush.
    /// </summary>
    internal virtual void Disable(string reason)
    {
        IsEditable = false;
        DisableReason = reason;
    }

    internal virtual void Enable()
    {
        IsEditable = true;
        DisableReason = string.Empty;
    }

    internal void SetBackgroundBrush(IBrush brush)
    {
        BackgroundColor = brush;
    }

    internal abstract bool IsChanged();

    /// <summary>
    /// Raises LostFocus with this input as sender and passes e through unchanged as the event data;
    /// OnGotFocus works the same way.
    /// </summary>
    internal virtual void OnLostFocus(InputViewModelBase e)
    {
        LostFocus?.Invoke(this, e);
    }

    internal virtual void OnGotFocus(InputViewModelBase e)
    {
        GotFocus?.Invoke(this, e);
    }

    /// <summary>
    /// Protected, so only subclasses raise ValueChanged; DecimalInputViewModel does so after each
    /// entry that passes validation.
    /// </summary>
    protected virtual void OnValueChanged(ValueChangedEventArgs e)
    {
        ValueChanged?.Invoke(this, e);
    }

    internal abstract void Revert();

    internal abstract void SetValue(string value);
}
