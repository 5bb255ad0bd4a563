/*
 * Hosts the calibration tab's view and, once loaded, registers itself as the only content control
 * of the tab's view model.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Media;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent;

namespace ConfigurationMaster.App.UserControls.Tabs;

public partial class CalibrationTabContentControl : UserControl
{
    public CalibrationTabContentControl() => InitializeComponent();

    /// <summary>
    /// The whole tab is what an export renders.
    /// </summary>
    protected override void OnLoaded(RoutedEventArgs e)
    {
        base.OnLoaded(e);
        // A null DataContext or one of another type leaves no view model holding this control.
        if (DataContext is TabContentViewModelBase viewModel)
            viewModel.ContentControls = [this];
    }
}
