/*
 * Avalonia user control that forwards its own rendered height to its
 * ValvePositionProgressBarViewModel each time its size changes.
 */
using Avalonia.Controls;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.Manipulation;

namespace ConfigurationMaster.App.UserControls.Tabs.Manipulation;

public partial class ValvePositionProgressBar : UserControl
{
    public ValvePositionProgressBar()
    {
        InitializeComponent();
    }
    
    private void Control_OnSizeChanged(object sender, SizeChangedEventArgs e)
    {
        var newHeight = e.NewSize.Height;
        
        // Width-only changes also fire this, re-sending the unchanged height; the view model must
        // already be set as DataContext.
        this.GetDataContext<ValvePositionProgressBarViewModel>().SetHeight(newHeight);
    }
}
