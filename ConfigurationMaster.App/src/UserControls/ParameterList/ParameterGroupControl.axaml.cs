/*
 * Pushes the control's rendered height into its ParameterGroupViewModel each time the control's
 * size changes.
 */
using Avalonia;
using Avalonia.Controls;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.ViewModels.ParameterList;


namespace ConfigurationMaster.App.UserControls.ParameterList;

public partial class ParameterGroupControl : UserControl {
    public ParameterGroupControl()
    {
        InitializeComponent();
    }

    private void Control_OnSizeChanged(object? sender, SizeChangedEventArgs e) {
        // If the sender is not a Control, the bounds fall back to an empty Rect, so a height of 0
        // is passed on.
        var bounds = GetControlBounds(sender);
        // The height comes from the sender's Bounds, not from the event arguments.
        GetDataContext().SetHeight(bounds.Height);
    }

    #region Utils

    private ParameterGroupViewModel GetDataContext() => this.GetDataContext<ParameterGroupViewModel>();

    private static Rect GetControlBounds(object? control) => 
        (control as Control)?.Bounds 
        ?? default(Rect); 

    #endregion
}
