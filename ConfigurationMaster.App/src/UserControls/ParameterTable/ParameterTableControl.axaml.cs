/*
 * Code-behind for the parameter table view: it loads its markup when constructed and, on every
 * resize, passes the control's current width to the table view model through SetWidth.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Metadata;
using ConfigurationMaster.App.UserControls.ParameterList.ParameterValues;
using ConfigurationMaster.App.ViewModels.ParameterTable;
using Avalonia;
using Avalonia.Animation;
using Avalonia.Animation.Easings;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Documents;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;

namespace ConfigurationMaster.App.UserControls.ParameterTable;

public partial class ParameterTableControl : UserControl
{
    public ParameterTableControl()
    {
        this.InitializeComponent();
    }

    private void Control_OnSizeChanged(object? sender, SizeChangedEventArgs e)
    {
        // A sender that is not a Control gives a width of 0.
        var totalWidth = sender is Control control ? control.Bounds.Width : 0;
        // If DataContext is not a ParameterTableViewModel, a new empty one takes the call, so no
        // model bound to this view gets the width.
        var viewModel = DataContext as ParameterTableViewModel ?? new ParameterTableViewModel([]);
        viewModel.SetWidth(totalWidth);
    }
}
