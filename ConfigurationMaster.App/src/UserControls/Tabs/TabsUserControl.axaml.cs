/*
 * Code-behind for a horizontal tab strip: pointer presses, wheel turns and Left/Right key releases
 * ask the TabsViewModel to change the selected tab, and the view model's TabSelectedInteraction
 * calls back to center it. Centering measures item containers up to the selected one and animates
 * a TranslateTransform on the items panel toward the target offset with a DispatcherTimer. Each
 * new slide stops the previous timer, so two animations never drive the transform at once.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.ReactiveUI;
using ReactiveUI;
using Avalonia.Threading;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.ViewModels.Tabs;
using System;
using System.Reactive;

namespace ConfigurationMaster.App.UserControls.Tabs;

public partial class TabsUserControl : ReactiveUserControl<TabsViewModel>
{
    /// <summary>
    /// Latest slide timer, kept so the next slide can stop it before starting its own.
    /// </summary>
    private DispatcherTimer? _slideTimer;

    public TabsUserControl()
    {
        InitializeComponent();
        this.WhenActivated(action =>
        {
            action(
                ViewModel!.TabSelectedInteraction.RegisterHandler(
                    _ => { CenterSelectedTab(); }));
        });
    }

    protected override void OnInitialized()
    {
        // Taking focus lets the key handler receive arrow keys without a click first.
        Focus();
        base.OnInitialized();
    }


    private void InputElement_OnPointerPressed(object? sender, PointerPressedEventArgs e)
    {
        var element = sender as Border ?? new Border();
        var viewModel = GetDataContext();
        // Presses on elements that are not tabs, or on disabled tabs, change nothing.
        if (element.DataContext is not TabItemViewModel viewModel2) return;
        if (viewModel2.IsDisabled) return;
        viewModel.SetSelectedTab(viewModel2.Order);
    }

    private void CenterSelectedTab()
    {
        var tabPanels = this.FindControl<ItemsControl>("TabsPanel") ?? new ItemsControl();
        var tabs = tabPanels.Items;
        var countTab = tabs.Count;
        if (countTab == 0) return;
        // Sums the widths of tabs before the selected one plus half its own width, giving its
        // center; widths 100, 80, 60 with the second selected give 100 + 40 = 140. With no tab
        // selected, all widths are summed.
        double selectedControlSizeX = 0;
        var index = 0;
        bool isSelected;
        do
        {
            isSelected = (tabs[index] as TabItemViewModel)?.IsSelected ?? false;
            var container = tabPanels.ContainerFromIndex(index);
            // Containers that are not realized count as zero width.
            var containerSizeX = container?.Bounds.Width ?? 0;
            if (isSelected) selectedControlSizeX += containerSizeX / 2;
            else selectedControlSizeX += containerSizeX;
            index++;
        } while (!isSelected && index < countTab);

        var itemsPanelRoot = tabPanels.ItemsPanelRoot ?? new Panel();
        // Offset that puts that center mid-panel: width 400 and center 140 give 60.
        var shift = itemsPanelRoot.Bounds.Width / 2 - selectedControlSizeX;
        var transform = GetCurrentRenderTransform(itemsPanelRoot);
        if (transform.X < shift) SlideTabsRight(shift, itemsPanelRoot);
        else SlideTabsLeft(shift, itemsPanelRoot);
    }

    private void SlideTabsRight(double shift, Panel itemsPanelRoot)
    {
        _slideTimer?.Stop();
        var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(1) };
        _slideTimer = timer;
        var startShift = GetCurrentRenderTransform(itemsPanelRoot).X;
        // The first tick adds another 9, so the first visible step is 18 px; from 0 toward 30 the
        // ticks set 18, 27, then 36 ≥ 30, which is clamped to 30 before the timer stops.
        var curShift = startShift + 9;
        timer.Tick += (_, _) =>
        {
            curShift += 9;
            var transform = GetCurrentRenderTransform(itemsPanelRoot);
            transform.X = curShift;
            if (curShift < shift) return;
            transform.X = shift;
            timer.Stop();
        };
        timer.Start();
    }


    /// <summary>
    /// Installs a zero TranslateTransform when the panel has none, replacing any other transform
    /// type, so callers always get one to mutate.
    /// </summary>
    private TranslateTransform GetCurrentRenderTransform(Panel itemsPanelRoot)
    {
        if (itemsPanelRoot.RenderTransform is not TranslateTransform transform)
        {
            transform = new TranslateTransform(0, 0);
            itemsPanelRoot.RenderTransform = transform;
        }

        return transform;
    }

    private void SlideTabsLeft(double shift, Panel itemsPanelRoot)
    {
        _slideTimer?.Stop();
        var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(1) };
        _slideTimer = timer;
        // Mirrors the right slide, stepping 9 px down per tick and clamping at the target.
        var startShift = (itemsPanelRoot.RenderTransform as TranslateTransform)?.X ?? 0;
        var curShift = startShift - 9;
        timer.Tick += (_, _) =>
        {
            curShift -= 9;
            var transform = GetCurrentRenderTransform(itemsPanelRoot);
            transform.X = curShift;
            if (curShift > shift) return;
            transform.X = shift;
            timer.Stop();
        };
        timer.Start();
    }

    private TabsViewModel GetDataContext()
    {
        // Every handler depends on this; a DataContext that is not a TabsViewModel throws.
        return DataContext as TabsViewModel ?? throw new Exception();
    }


    private void InputElement_OnPointerWheelChanged(object? sender, PointerWheelEventArgs e)
    {
        var wheelDirection = e.GetPointerWheelDirection();
        var viewModel = GetDataContext();
        switch (wheelDirection)
        {
            // Wheel up selects the next tab and wheel down the previous one.
            case Models.Enum.PointerWheelDirection.Up:
                viewModel.SelectNextTab();
                break;
            case Models.Enum.PointerWheelDirection.Down:
                viewModel.SelectPrevTab();
                break;
        }
    }

    private void InputElement_OnKeyUp(object? sender, KeyEventArgs e)
    {
        var viewModel = GetDataContext();
        switch (e.Key)
        {
            case Key.Left:
                viewModel.SelectPrevTab();
                break;
            case Key.Right:
                viewModel.SelectNextTab();
                break;
        }
    }

    private void Control_OnSizeChanged(object? sender, SizeChangedEventArgs e)
    {
        // Recenters because a new panel width moves the middle point.
        CenterSelectedTab();
    }
}
