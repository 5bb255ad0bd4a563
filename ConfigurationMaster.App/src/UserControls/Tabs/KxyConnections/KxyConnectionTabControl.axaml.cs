/*
 * Once the tab has loaded, it collects the child controls whose names start with
 * "TabContentControl" and hands that list to its view model, but only when the data context is a
 * tab view model.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Threading;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent;
using System.Linq;

namespace ConfigurationMaster.App.UserControls.Tabs.KxyConnections
{
    public partial class KxyConnectionTabControl : UserControl
    {
        public KxyConnectionTabControl()
        {
            InitializeComponent();
        }

        protected override void OnLoaded(RoutedEventArgs e)
        {
            base.OnLoaded(e);
            // Posting queues the search to run later on the UI thread, after the current loaded
            // handling has returned.
            Dispatcher.UIThread.Post(() =>
            {
                var contentControls = this.FindChildControls<Control>(c => (c.Name != null) && c.Name.StartsWith("TabContentControl")).ToList();
                // With any other data context, the collected list is dropped and no view model
                // receives it.
                if (this.DataContext is TabContentViewModelBase tabViewModel)
                {
                    tabViewModel.ContentControls = contentControls;
                }
            });
        }
    }
}
