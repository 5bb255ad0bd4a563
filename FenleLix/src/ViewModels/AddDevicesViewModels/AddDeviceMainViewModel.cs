/*
 * Hosts the add-devices screen: added devices pass through to DevicesViewModel, and search errors
 * are shown as notifications. The search and device-list children are assigned from outside.
 * Closing cancels the search first and then broadcasts a closing message.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Configurer.CommonObjects.ProjectClasses;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using FenleLix.Localization.Properties;
using Jalmenex.UI.Framework.Messages;

namespace FenleLix.ViewModels.AddDevicesViewModels
{
    [POCOViewModel]
    public class AddDeviceMainViewModel : ISupportParentViewModel, ICanAddDevices
    {
        private string _errorText;
        public virtual ICancellableSearch SearchViewModel { get; set; }
        public virtual ICanAddDevices DevicesViewModel { get; set; }
        public virtual bool IsProgressRingActive { get; set; }
        public object ParentViewModel { get; set; }

        public virtual string ErrorText
        {
            get => _errorText;
            set
            {
                // The value has the form "message" or "message|header". "Timeout|Scan" shows
                // Timeout under the header Scan, while a value without "|" uses the DeviceSearch
                // header. With more parts, the last one becomes the header. A blank message is
                // stored but not shown.
                var strs = value.Split('|');                
                _errorText = strs.FirstOrDefault();
                if (!string.IsNullOrWhiteSpace(_errorText))
                {
                    NotificationService.CreateCustomNotification(new NotificationViewModel(strs.Length > 1 ? strs.Last() : Resources.DeviceSearch,
                            _errorText, false)).ShowAsync();
                }

                // Raised on every assignment, even when the text is blank or unchanged.
                this.RaisePropertyChanged(vm => vm.ErrorText);
            }
        }

        /// <summary>
        /// Resolved from the parent view model on every access.
        /// </summary>
        public INotificationService NotificationService { get { return ParentViewModel.GetService<INotificationService>(); } }

        public Project Project { get; }

        public ICommand ClosingCommand { get; }

        public void AddDevice(Device device)
        {
            DevicesViewModel.AddDevice(device);
        }
            
        public void AddDevices(IEnumerable<Device> devices)
        {
            DevicesViewModel.AddDevices(devices);
        }

        public AddDeviceMainViewModel(Project project, object parentVm)
        {
            Project = project;
            ParentViewModel = parentVm;
            ClosingCommand = new DelegateCommand(OnClosing);
        }

        private void OnClosing()
        {
            // The search is cancelled before the closing message reaches Messenger.Default
            // subscribers.
            SearchViewModel.CancelSearch();
    
            Messenger.Default.Send(new ControlClosingMessage());
        }
    }
}
