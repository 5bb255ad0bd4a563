/*
 * Keeps an ordered list of tab view models for a step-based view and moves a single selection
 * among them. Navigation skips tabs that are hidden or disabled; first and last are judged by
 * position in the collection, while selection is made by each tab's Order value. A selected tab is
 * not disabled at once by DisableTabByIds: its id and reason are held and applied on the next
 * SetSelectedTab call, and EnableTabByIds cancels that hold. Each selection change then raises
 * TabSelectedInteraction on the UI thread without waiting for its handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Avalonia.Threading;
using ConfigurationMaster.App.Models.EventArgs.Tab;
using ReactiveUI;

namespace ConfigurationMaster.App.ViewModels.Tabs;

    public class TabsViewModel : ViewModelBase
    {
        /// <summary>
        /// Passed to every tab created by AddTab, so all tabs report selection through this one
        /// callback.
        /// </summary>
        private readonly EventHandler<TabEventArgsBase> _onTabSelected;
        
        private readonly ObservableCollection<TabItemViewModel> _tabs = [];
        
        private ObservableCollection<TabItemViewModel> Tabs
        {
            get => _tabs;
            init => this.RaiseAndSetIfChanged(ref _tabs, value);
        }

        /// <summary>
        /// Pending deferred disable for a tab that was selected when asked to be disabled; there is
        /// one slot, so a later request overwrites an earlier one.
        /// </summary>
        private Guid _tabToDisableAfterDeselect = Guid.Empty;
        private string _tabToDisableAfterDeselectReason = string.Empty;
        
        public int Count => _tabs.Count;
        
        public Interaction<Unit, Unit> TabSelectedInteraction { get; } = new();

        internal TabsViewModel(EventHandler<TabEventArgsBase> onTabSelected)
        {
            Tabs = [];
            _onTabSelected = onTabSelected;
        }

        internal void Clear()
        {
            Tabs.Clear();
        }

        public void AddTab(string caption, string description, Guid stepId)
        {
            // Order is one past the current maximum, e.g. orders 1, 2, 3 give 4; an empty list,
            // including after Clear, starts again at 1.
            var maxOrder = Tabs.Any() ? Tabs.Max(t => t.Order) + 1 : 1;
            var tab = new TabItemViewModel(stepId, maxOrder, caption, description, _onTabSelected);
            Tabs.Add(tab);
        }
        
        public void SelectFirstTab()
        {
            var tab = Tabs.FirstOrDefault();
            if (tab is null)
            {
                return;
            }
            // Uses the collection's first item whatever its visibility or disabled state.
            SetSelectedTab(tab.Order);
        }

        public bool IsLastTabSelected()
        {
            var tab = GetSelectedTab();
            if (tab is null)
            {
                // With no selected tab, the tab counts as neither first nor last.
                return false;
            }
            return IsLastTab(tab);
        }

        internal int GetTabsCount()
        {
            return Tabs.Count;
        }

        public bool IsFirstTabSelected()
        {
            var tab = GetSelectedTab();
            if (tab is null)
            {
                return false;
            }
            return IsFirstTab(tab);
        }

        public void SelectPrevTab()
        {
            var currentTab = GetSelectedTab();
            if (currentTab is null)
            {
                return;
            }
            if (IsFirstTab(currentTab))
            {
                return;
            }

            var curTabIdx = GetTabIndex(currentTab);
            // Walks backwards one index at a time until it finds a visible, enabled tab or reaches
            // index 0.
            while (!IsFirstTab(currentTab))
            {
                curTabIdx--;
                currentTab = GetTabByIndex(curTabIdx);

                if (currentTab is {IsVisible: true, IsDisabled: false})
                {
                    break;
                }
            }
            // If no earlier tab qualified, the loop ends on the tab at index 0, and that tab is
            // selected.
            SetSelectedTab(currentTab.Order);
        }

        public void SelectNextTab()
        {
            var currentTab = GetSelectedTab();
            if (currentTab is null)
            {
                return;
            }
            // IsLastTab is also true when every following tab is hidden or disabled, so there is
            // nothing to move to.
            if (IsLastTab(currentTab))
            {
                return;
            }
            
            var nextTab = GetNextAvailableTab(currentTab);
            if(nextTab == null) return;
            SetSelectedTab(nextTab.Order);
        }
        
        public void DisableTabById(Guid tabId, string reason)
        {
            // Unknown ids are ignored, and unlike DisableTabByIds this disables a selected tab
            // immediately.
            GetTabById(tabId)?.Disable(reason);
        }

        public void EnableTabById(Guid tabId)
        {
            GetTabById(tabId)?.Enable();
        }

        internal void DisableTabByIds(HashSet<Guid> tabIds, string reason)
        {
            foreach (var tabId in tabIds)
            {
                var tab = GetTabById(tabId);

                if (tab == null)
                {
                    continue;
                }

                // Disabling the tab that is currently shown is postponed until the selection moves
                // away from it.
                if (tab.IsSelected)
                {
                    _tabToDisableAfterDeselect = tabId;
                    _tabToDisableAfterDeselectReason = reason;
                }
                else
                {
                    tab.Disable(reason);
                }
            }
        }
        
        internal void EnableTabByIds(HashSet<Guid> tabIds)
        {
            foreach (var tabId in tabIds)
            {
                // Enabling a tab also cancels its pending deferred disable, so a later
                // SetSelectedTab will not disable it.
                if (_tabToDisableAfterDeselect.Equals(tabId))
                {
                    _tabToDisableAfterDeselect = Guid.Empty;
                }
                GetTabById(tabId)?.Enable();
            }
        }

        public void HideTab(Guid tabId)
        {
            // First throws InvalidOperationException when no tab has this id, unlike the enable
            // and disable methods, which skip unknown ids.
            var tabToHide = _tabs.First(t => t.TabId == tabId);
            tabToHide.IsVisible = false;
        }

        public void ShowTab(Guid tabId)
        {
            var tabToShow = _tabs.First(t => t.TabId == tabId);
            tabToShow.IsVisible = true;
        }

        internal Guid? GetSelectedTabId()
        {
            return GetSelectedTab()?.TabId;
        }

        public void SetSelectedTab(int number)
        {
            foreach (var tab in Tabs)
            {
                // The pending disable is applied before this tab's select or deselect, so it takes
                // effect even if the same tab is selected again.
                if (_tabToDisableAfterDeselect.Equals(tab.TabId))
                {
                    tab.Disable(_tabToDisableAfterDeselectReason);
                    _tabToDisableAfterDeselect = Guid.Empty;
                }
                
                // Matches on Order rather than on index; a number that no tab has leaves every tab
                // deselected.
                if (tab.Order == number)
                {
                    tab.Select();
                }
                else
                {
                    tab.Deselect();
                }
            }
            
            CenterSelectedTab();
        }

        internal bool HasAvailablePrevTabs()
        {
            var curTab = GetSelectedTab();
            // Returns false when nothing is selected, because the Where filter then yields no
            // tabs; earlier means a lower Order.
            return Tabs
                .Where(t => curTab != null && t.Order < curTab.Order)
                .Select(t => t)
                .Any(t => t is { IsVisible: true, IsDisabled: false });
        }

        internal bool HasAvailableNextTabs()
        {
            var curTab = GetSelectedTab();
            return Tabs
                .Where(t => curTab != null && t.Order > curTab.Order)
                .Select(t => t)
                .Any(t => t is { IsVisible: true, IsDisabled: false });
        }
        
        private void CenterSelectedTab()
        {
            // The work is queued and this method returns at once; the interaction handler runs
            // later on the UI thread.
            _ = Task.Run(async () =>
            { 
                await Dispatcher.UIThread.InvokeAsync(async () => 
                { 
                    await TabSelectedInteraction.Handle(Unit.Default); 
                });
            });
        }

        private bool IsLastTab(TabItemViewModel tab)
        {
            var curTabIdx = GetTabIndex(tab);
            var nextTabs = Tabs.Skip(Tabs.IndexOf(tab) + 1);
            // A tab also counts as last when every tab after it is hidden or disabled, e.g. tabs
            // A, B, C with C hidden makes B last.
            if (curTabIdx == Tabs.Count - 1 || nextTabs.All(t => !t.IsVisible || t.IsDisabled))
            {
                return true;
            }

            return false;
        }

        private TabItemViewModel? GetNextAvailableTab(TabItemViewModel curTab)
        {
            var index = GetTabIndex(curTab);
            return Tabs.FirstOrDefault(x => GetTabIndex(x) > index && !x.IsDisabled && x.IsVisible);
        }

        private bool IsFirstTab(TabItemViewModel tab)
        {
            // Only the position in the collection counts here, not visibility or disabled state.
            return Tabs.IndexOf(tab) == 0;
        }

        private int GetTabIndex(TabItemViewModel tab)
        {
            return Tabs.IndexOf(tab);
        }

        private TabItemViewModel GetTabByIndex(int idx)
        {
            // ElementAt throws for an out-of-range index; SelectPrevTab's loop stops at index 0
            // before it can go below it.
            return Tabs.ElementAt(idx); 
        }

        private TabItemViewModel? GetTabById(Guid id)
        {
            return Tabs.FirstOrDefault(t => t.TabId.Equals(id));
        }

        private TabItemViewModel? GetSelectedTab()
        {
            return Tabs.FirstOrDefault(t => t.IsSelected);
        }
    }
