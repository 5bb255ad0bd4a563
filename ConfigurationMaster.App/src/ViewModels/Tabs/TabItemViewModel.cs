/*
 * Models one tab in the step strip, with observable selected, disabled and visible flags and a
 * tooltip. Select reports itself to the owner through the callback given at construction. Disable
 * and Enable switch the tooltip between a reason-annotated form and the bare step name.
 */
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.Models.EventArgs.Tab;
using ConfigurationMaster.Model;
using ReactiveUI;
using System;

namespace ConfigurationMaster.App.ViewModels.Tabs
{
    public class TabItemViewModel : ViewModelBase
    {
        /// <summary>
        /// This callback is invoked on every successful Select, so it must not be null. Calling
        /// Invoke on a null delegate throws.
        /// </summary>
        private readonly EventHandler<TabEventArgsBase> _onTabSelected;
        private bool _isSelected;
        private bool _isDisabled;
        private bool _isVisible;

        public int Order { get; }
        public string StepName { get; } 

        public string ToolTip  
        { 
            get => _toolTip; 
            private set => this.RaiseAndSetIfChanged(ref _toolTip , value);
        }
        public bool IsSelected 
        { 
            get => _isSelected; 
            private set => this.RaiseAndSetIfChanged(ref _isSelected, value); 
        }
        public bool IsDisabled 
        { 
            get => _isDisabled; 
            private set => this.RaiseAndSetIfChanged(ref _isDisabled, value); 
        }
        public bool IsVisible 
        { 
            get => _isVisible; 
            set => this.RaiseAndSetIfChanged(ref _isVisible , value); 
        }
        public Guid TabId { get; }
        private string _toolTip = string.Empty;

        internal TabItemViewModel(Guid tabId, int order, string stepName, string description, EventHandler<TabEventArgsBase> onTabSelected)
        {
            TabId = tabId;
            StepName = stepName;
            // If the description is empty, the tooltip falls back to the step name.
            ToolTip = description.IsEmpty() ? stepName : description; 
            Order = order;
            _onTabSelected = onTabSelected;   
            IsVisible = true;
        }

        /// <summary>
        /// A disabled tab ignores selection and does not notify the owner. Deselect raises no
        /// callback, so the owner is expected to deselect the other tabs itself.
        /// </summary>
        public void Select()
        {            
            if (IsDisabled)
                return;            

            IsSelected = true;
            _onTabSelected.Invoke(this, GetEventArgs());
             
        }

        private TabEventArgsBase GetEventArgs()
        {
            return new TabEventArgsBase(TabId, StepName);
        }

        public void Deselect()
        {
            IsSelected = false;
        }

        public void Disable(string reason)
        {
            // The guard means the reason is appended only once. For example, a tooltip "Calibrate"
            // disabled with reason "offline" becomes "Calibrate (offline)", and a second Disable
            // call leaves it unchanged.
            if (IsDisabled) 
                return;

            IsDisabled = true;
            if (!reason.IsEmpty())
                ToolTip += " (" + reason + ")";
        }

        public void Enable()
        {
            if (!IsDisabled) 
                return;

            IsDisabled = false;
            // The tooltip is reset to the step name, not to the description, even if the tab was
            // created with one.
            ToolTip = StepName;
        }

    }
}
