/*
 * Holds the bindable state of one button: fixed text, description and command, plus visibility,
 * disabled, loading and tooltip values that raise change notifications when they change. Callers
 * drive that state through Show/Hide, Disable/Enable and ShowLoader/HideLoader. Re-enabling the
 * button puts the description back as the tooltip.
 */
using ConfigurationMaster.App.Extensions;

using ReactiveUI;

using System.Windows.Input;

namespace ConfigurationMaster.App.ViewModels;

public class ButtonViewModel : ViewModelBase
{
    public string ButtonText { get; }
    public string ButtonDescription { get; }
    public ICommand ButtonCommand { get; }
    public bool Visible { get => _visible; protected set => this.RaiseAndSetIfChanged(ref _visible, value); }
    public bool Disabled { get => _disabled; protected set => this.RaiseAndSetIfChanged(ref _disabled, value); }
    public bool IsLoading { get => _isLoading; protected set => this.RaiseAndSetIfChanged(ref _isLoading, value); }

    private string _toolTip = string.Empty;
    public string ToolTip { get => _toolTip; protected set => this.RaiseAndSetIfChanged(ref _toolTip, value); }

    private bool _visible;
    private bool _disabled;
    private bool _isLoading;

    internal ButtonViewModel(string buttonText, string buttonDescription, ICommand command, bool visible, bool disabled)
    {
        ButtonText = buttonText;
        ButtonCommand = command;
        Visible = visible;
        Disabled = disabled;
        ToolTip = buttonDescription;
        ButtonDescription = buttonDescription;
        IsLoading = false;
    }

    public void Show()
    {
        Visible = true;
    }

    public void Hide()
    {
        Visible = false;
    }

    /// <summary>
    /// The reason is appended in lower case after the description. For example, description "Save"
    /// and reason "No Device" give "Save (no device)". When the extension reports the reason as
    /// empty, the tooltip keeps its current text.
    /// </summary>
    public void Disable(string disableToolTip)
    {
        Disabled = true;

        if (!disableToolTip.IsEmpty()) ToolTip = $"{ButtonDescription} ({disableToolTip.ToLower()})";
    }

    internal void SetToolTip(string toolTip)
    {
        ToolTip = toolTip.Trim();
    }

    /// <summary>
    /// Restores the description as the tooltip, so any text set by Disable or SetToolTip is
    /// dropped.
    /// </summary>
    public void Enable()
    {
        Disabled = false;
        ToolTip = ButtonDescription;
    }

    public void ShowLoader()
    {
        IsLoading = true;
    }

    public void HideLoader()
    {
        IsLoading = false;
    }
}
