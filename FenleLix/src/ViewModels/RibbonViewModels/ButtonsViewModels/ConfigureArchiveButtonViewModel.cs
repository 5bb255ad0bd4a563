/*
 * Offers a ribbon button that opens the archive setup dialog for one selected device. The command
 * stays disabled unless exactly one device is selected, that device is neither locked nor
 * conflicted, and its communication object provides an archive service. On click it first records
 * the use in usage statistics, then builds the dialog's view model from that device and the main
 * window view model and shows it modally through the main window's dialog service. A failure while
 * building or showing the dialog becomes a notification instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using FenleLix.Localization;
using FenleLix.Localization.Properties;
using UIThemes;
using FenleLix.Classes;
using FenleLix.ViewModels.ArchiveViewModels;
using Configurer.CommonObjects.Services;

namespace FenleLix.ViewModels.RibbonViewModels.ButtonsViewModels
{
    /// <summary>
    ///     Кнопка функции конфигурирования архива для устройства
    /// </summary>
    [POCOViewModel]
    public class ConfigureArchiveButtonViewModel : BaseRibbonButtonViewModel
    {
        public ConfigureArchiveButtonViewModel(MainWindowViewModel parentViewModel)
        {
            ParentViewModel = parentViewModel;
            // The button starts disabled, and its disabled tooltip asks the user to select a
            // device; the enabled tooltip puts the title and the description on two lines.
            Button = ViewModelSource.Create(() => new MenuButtonViewModel
            {
                Command = new AsyncCommand(ConfigureArchive, CanBeExecuted),
                Title = Resources.ConfigureArchive_ButtonTxt,
                EnabledTooltip = string.Format("{0} \n{1}", Resources.ConfigureArchive_ButtonTxt,
                    Resources.ConfigureArchive_ButtonTooltip),
                DisabledTooltip = Resources.SelectDeviceTxt,
                SmallImageBitmap = Icons16Pixel.ConfigureArchive,
                LargeImageBitmap = Icons32Pixel.ConfigureArchive,
                IsVisible = true,
                IsEnabled = false
            });
        }

        /// <summary>
        ///     Метод создания экземпляра
        /// </summary>
        /// <param name="parentViewModel">Вм ленты</param>
        public static ConfigureArchiveButtonViewModel Create(MainWindowViewModel parentViewModel)
        {
            // Instances are built through ViewModelSource so that DevExpress generates its POCO
            // subclass with change notifications; calling the constructor directly gives a plain
            // object without them.
            return ViewModelSource.Create(() => new ConfigureArchiveButtonViewModel(parentViewModel));
        }

        /// <summary>
        ///     Проверка доступности функционала конфигурирования архива
        /// </summary>
        private bool CanBeExecuted()
        {
            // With two selected devices, for example, Count() returns 2 and the method returns
            // false at once, so the dialog is only ever offered for a single device.
            if (SelectedDevices != null && SelectedDevices.Count() == 1)
            {
                var selectedDvm = SelectedDevices.First();

                if (!selectedDvm.IsLocked && !selectedDvm.IsConflicted)
                    return SelectedDevices.All(dev =>
                        dev.Device.DeviceCommunication.GetService<IArchiveService>() != null);
            }

            return false;
        }

        /// <summary>
        ///     Выполнить конфигурирование архива для выбранного устройства
        /// </summary>
        private async Task ConfigureArchive()
        {
            await ButtonsClickingProcessor.SendAnalytics(ButtonsGroups.Functions, Resources.ConfigureArchive_ButtonTxt);
            // CanBeExecuted already required the only selected device to have an archive service,
            // so this picks that device.
            var selectedDevice =
                SelectedDevices.First(dev => dev.Device.DeviceCommunication.GetService<IArchiveService>() != null);

            // The analytics call above is outside this try, so only errors from building or
            // showing the dialog turn into the notification.
            try
            {
                var viewModel = ConfigureArchiveViewModel.Create(selectedDevice, ParentViewModel);
                ParentViewModel.ConfigureArchiveService.ShowDialog(new List<UICommand>(), Resources.ConfigureArchive_Title, viewModel);
            }
            catch (Exception)
            {
                ParentViewModel.NotificationService
                    .CreateCustomNotification(new NotificationViewModel
                    (
                        Resources.ConfigureArchive_AvailabilityErrorNotificationHeader, Resources.ConfigureArchive_AvailabilityErrorNotificationMessage, false
                    ))
                    .ShowAsync();
            }
        }
    }
}
