/*
 * Sends this control's width to its ParameterListViewModel whenever its size or data context
 * changes. Both handlers go through RecalcWidths, which sends nothing until a data context is set.
 */
using System;
using Avalonia.Controls;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.ViewModels.ParameterList;

namespace ConfigurationMaster.App.UserControls.ParameterList;

public partial class ParameterListControl : UserControl
{
    public ParameterListControl()
    {
        InitializeComponent();
    }

    private void Control_OnSizeChanged(object? sender, SizeChangedEventArgs e)
    {
        RecalcWidths(sender);
    }

    private void RecalcWidths(object? sender)
    {
        // A sender that is not a Control falls back to a new Control, whose bounds width is then
        // sent.
        var control = sender as Control ?? new Control();
        if (this.DataContext == null)
            return;
        this.GetDataContext<ParameterListViewModel>().SetPanelWidth(control.Bounds.Width);
    }

    private void StyledElement_OnDataContextChanged(object? sender, EventArgs e)
    {
        RecalcWidths(sender);
    }
}
