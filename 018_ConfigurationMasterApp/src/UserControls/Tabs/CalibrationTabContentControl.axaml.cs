using Avalonia.Controls;
using Avalonia.Media;

namespace ConfigurationMaster.App.UserControls.Tabs;

public partial class CalibrationTabContentControl : UserControl
{
    /// <summary>
    /// Only loads the XAML; all data comes through the DataContext bindings.
    /// </summary>
    public CalibrationTabContentControl() => InitializeComponent();
}
