/*
 * Offers a ribbon button, also bound to Ctrl+C, that starts copying the parameter values of the
 * one selected device. It does no copying itself: after recording the use in usage statistics it
 * sends a DeviceCopyMessage carrying the selected device through the default DevExpress messenger.
 * Whatever has registered for that message does the work.
 */
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using FenleLix.Localization.Properties;
using UIThemes;
using FenleLix.Classes;
using FenleLix.Messages;

namespace FenleLix.ViewModels.RibbonViewModels.ButtonsViewModels
{
    /// <summary>
    ///     Кнопка функционала копирования параметров 
    /// </summary>
    [POCOViewModel]
    public class CopyDeviceButtonViewModel : BaseRibbonButtonViewModel
    {
        public CopyDeviceButtonViewModel(MainWindowViewModel parentViewModel)
        {
            ParentViewModel = parentViewModel;
            // The button starts disabled until CanBeExecuted finds exactly one selected device.
            Button = ViewModelSource.Create(() => new MenuButtonViewModel
            {
                Command = new AsyncCommand(CopySelectedDevice, CanBeExecuted),
                Title = Resources.CopyValuesTxt,
                SmallImageBitmap = Icons16Pixel.Copy,
                LargeImageBitmap = Icons32Pixel.Copy,
                IsVisible = true,
                IsEnabled = false,
                KeyGesture = "Ctrl+C"
            });
        }

        /// <summary>
        ///     Метод создания экземпляра
        /// </summary>
        /// <param name="parentViewModel">Вм ленты</param>
        public static CopyDeviceButtonViewModel Create(MainWindowViewModel parentViewModel)
        {
            return ViewModelSource.Create(() => new CopyDeviceButtonViewModel(parentViewModel));
        }

        /// <summary>
        ///     Определение доступности функции копирования устройства
        /// </summary>
        private bool CanBeExecuted()
        {
            // Enabled only for exactly one selected device; an empty or null selection, or two or
            // more devices, disables the button.
            return SelectedDevices != null 
                && SelectedDevices.Any() 
                && SelectedDevices.Count() == 1;
        }

        /// <summary>
        ///     Процедура копирования выбранного устройства
        /// </summary>
        private async Task CopySelectedDevice()
        {
            await ButtonsClickingProcessor.SendAnalytics(ButtonsGroups.Parameters, Resources.CopyValuesTxt);
            // FirstOrDefault here yields the single device that CanBeExecuted required.
            Messenger.Default.Send(new DeviceCopyMessage(SelectedDevices.FirstOrDefault()));
        }
    }
}
