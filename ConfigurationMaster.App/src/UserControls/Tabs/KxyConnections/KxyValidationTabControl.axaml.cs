/*
 * Shows the KXY1-M02 configuration check. Once loaded, it hands the controls whose names start
 * with "TabContentControl" to its view model, as the other tab views do, for the PNG export.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Threading;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent;
using System.Linq;

namespace ConfigurationMaster.App.UserControls.Tabs.KxyConnections
{
    public partial class KxyValidationTabControl : UserControl
    {
        public KxyValidationTabControl()
        {
            InitializeComponent();
        }

        protected override void OnLoaded(RoutedEventArgs e)
        {
            base.OnLoaded(e);
            Dispatcher.UIThread.Post(() =>
            {
                var contentControls = this.FindChildControls<Control>(c => (c.Name != null) && c.Name.StartsWith("TabContentControl")).ToList();
                if (this.DataContext is TabContentViewModelBase tabViewModel)
                {
                    tabViewModel.ContentControls = contentControls;
                }
            });
        }
    }
}
