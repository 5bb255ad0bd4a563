/*
 * Collects the descendant controls whose names start with "TabContentControl" once the control has
 * loaded, and assigns them to the tab view model's ContentControls.
 */
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Threading;
using System;
using System.Linq;

namespace ConfigurationMaster.App.UserControls.Tabs.MellelixConnections
{
    public partial class MellelixConnectionTabContentControl : UserControl
    {
        public MellelixConnectionTabContentControl()
        {
            InitializeComponent();
        }

        protected override void OnLoaded(RoutedEventArgs e)
        {
            base.OnLoaded(e);
            
            // Posting to the UI dispatcher runs the search after OnLoaded returns, not during it.
            Dispatcher.UIThread.Post(() =>
            {
                // Get all named TabContentControl containers
                var contentControls = this.FindChildControls<Control>(c =>
                        c.Name != null && c.Name.StartsWith("TabContentControl"))
                        .ToList();

                // Set them back to the VM
                if (DataContext is TabContentViewModelBase viewModel)
                {
                    // This replaces any earlier list on each load. If DataContext is null or
                    // another type, the found controls are dropped.
                    viewModel.ContentControls = contentControls;
                }

            });
        }
    }
}
