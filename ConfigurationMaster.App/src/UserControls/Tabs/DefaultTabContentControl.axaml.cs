/*
 * After the control loads, finds descendant controls whose names start with "TabContentControl"
 * and hands that list to the view model, but only when the DataContext is a
 * TabContentViewModelBase.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Threading;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent;
using System.Linq;

namespace ConfigurationMaster.App.UserControls.Tabs
{
    public partial class DefaultTabContentControl : UserControl
    {
        public DefaultTabContentControl()
        {
            InitializeComponent();
        }

        protected override void OnLoaded(RoutedEventArgs e)
        {
            base.OnLoaded(e);
            // Posting to the UI dispatcher runs the search in a later dispatcher job instead of
            // inside OnLoaded itself.
            Dispatcher.UIThread.Post(() =>
            {
                var controls = this.FindChildControls<Control>(c => c.Name?.StartsWith(nameof(TabContentControl)) == true).ToList();
                if (DataContext is TabContentViewModelBase viewModel)
                {
                    viewModel.ContentControls = controls;
                }
            });
        }
    }
}
