using Avalonia.Controls;

namespace ConfigurationMaster.App.UserControls.Tabs;

/// <summary>
/// Accident list of the calibration and manipulation tabs, bound to AccidentsViewModel.
/// </summary>
public partial class AccidentsUserControl : UserControl
{
    public AccidentsUserControl() => InitializeComponent();
}
