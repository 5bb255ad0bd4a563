/*
 * After loading, collects this control's children whose names begin with "TabContentControl" and
 * gives that list to the tab-content view model. The lookup runs in a callback posted to the UI
 * dispatcher rather than directly in OnLoaded.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using System;
using Avalonia.Markup.Xaml;
using ConfigurationMaster.App.Extensions;
using Avalonia.Threading;
using Avalonia.VisualTree;
using System.Linq;
using Avalonia;
using Avalonia.Animation;
using Avalonia.Animation.Easings;

namespace ConfigurationMaster.App.UserControls.Tabs;

public partial class TotalTabContentContentControl : UserControl
{
    public TotalTabContentContentControl()
    {
        InitializeComponent();
    }

    protected override void OnLoaded(RoutedEventArgs e)
    {
        base.OnLoaded(e);
        Dispatcher.UIThread.Post(() =>
        {
            // The whitespace check skips unnamed controls before the case-sensitive prefix test,
            // so StartsWith never runs on a null name.
            var controlsWithNameStartingControlTabContent = this
                .FindChildControls<Control>(x => !string.IsNullOrWhiteSpace(x.Name) && x.Name.StartsWith("TabContentControl"))
                .ToList();

            // DataContext is read when the posted callback runs, not when OnLoaded fires. For any
            // other DataContext type, the collected list is dropped.
            if (DataContext is ViewModels.Tabs.TabContent.TabContentViewModelBase tabContentViewModelBase)
            {
                tabContentViewModelBase.ContentControls = controlsWithNameStartingControlTabContent;
            }

        });
    }
}
