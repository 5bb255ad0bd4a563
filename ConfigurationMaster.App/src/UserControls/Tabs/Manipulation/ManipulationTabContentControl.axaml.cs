/*
 * Avalonia user control for a manipulation tab that, once loaded, hands itself to its tab view
 * model as that model's single content control.
 */
using Avalonia.Controls;
using ConfigurationMaster.App.UserControls.ParameterTable;
using Avalonia;
using Avalonia.Platform;
using Avalonia.Markup.Xaml;
using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;
using Avalonia.Interactivity;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent;

namespace ConfigurationMaster.App.UserControls.Tabs.Manipulation;

public partial class ManipulationTabContentControl : UserControl
{
    public ManipulationTabContentControl()
    {
        // Builds the control from its XAML markup.
        this.InitializeComponent();
    }

    /// <summary>
    /// The whole tab is what an export renders.
    /// </summary>
    protected override void OnLoaded(RoutedEventArgs e)
    {
        base.OnLoaded(e);
        // Nothing is registered when DataContext is unset or another type; otherwise the
        // collection is replaced, not appended, so repeated loads still leave just this control.
        if (DataContext is TabContentViewModelBase viewModel)
            viewModel.ContentControls = [this];
    }
}
