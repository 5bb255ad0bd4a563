/*
 * Edits a device's archive period, file count and volume through three child view models, shows
 * how long the archive lasts before overwriting, and writes the three values to the device. The
 * constructor builds the children, subscribes to their PropertyChanged events and computes the
 * period once. Later changes recompute it only while all three children report valid input. The
 * calculation takes the three values plus the per-size counts of the device's archive parameters.
 * Writing copies the child values into the matching device parameters, sends them, and reports
 * success or failure through the parent's notification service.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using ArchiveDepthCalculation;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.Exceptions;
using Configurer.CommonObjects.Interfaces;
using Configurer.CommonObjects.Options;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using FenleLix.Localization.Properties;
using Jalmenex.UI.Framework.Converters;
using FenleLix.Models;
using UIThemes;

namespace FenleLix.ViewModels.ArchiveViewModels
{
    [POCOViewModel]
    public class ConfigureArchiveViewModel : ViewModelBase
    {
        public string OverwritingPeriodTxt => Resources.ConfigureArchive_OverwritingPeriod + ": ";

        /// <summary>
        /// Holds the days, hours and minutes text built by CalculateOverwritingPeriod. It is
        /// virtual so that the POCO proxy made in Create notifies the view when it changes.
        /// </summary>
        public virtual string OverwritingPeriod { get; set; }

        /// <summary>
        /// Converts the 16-pixel help icon into a new ImageSource on every read.
        /// </summary>
        public virtual ImageSource HelpIcon =>
            (ImageSource) new BitmapToImageSourceConverter().Convert(
                Icons16Pixel.Help, typeof(ImageSource), null, System.Globalization.CultureInfo.CurrentCulture
            );

        public ArchivePeriodSettingViewModel ArchivePeriodSettingContentControl { get; set; }

        public ArchiveFilesAmountSettingViewModel ArchiveFilesAmountSettingContentControl { get; set; }

        public ArchiveVolumeSettingViewModel ArchiveVolumeSettingContentControl { get; set; }

        public AsyncCommand WriteCommand { get; set; }

        private MainWindowViewModel ParentViewModel { get; }

        private DeviceViewModel DeviceViewModel { get; }

        protected ConfigureArchiveViewModel(DeviceViewModel deviceViewModel, MainWindowViewModel parentViewModel)
        {
            DeviceViewModel = deviceViewModel;
            ParentViewModel = parentViewModel;
            
            ArchivePeriodSettingContentControl = ArchivePeriodSettingViewModel.Create(deviceViewModel, parentViewModel);
            ArchiveFilesAmountSettingContentControl = ArchiveFilesAmountSettingViewModel.Create(deviceViewModel, parentViewModel);
            ArchiveVolumeSettingContentControl = ArchiveVolumeSettingViewModel.Create(deviceViewModel, parentViewModel);
            
            // The write button stays enabled only while CanWrite finds all three children valid.
            WriteCommand = new AsyncCommand(Write, CanWrite, true);

            ((INotifyPropertyChanged) ArchivePeriodSettingContentControl).PropertyChanged += OnPropertyChanged;
            ((INotifyPropertyChanged) ArchiveFilesAmountSettingContentControl).PropertyChanged += OnPropertyChanged;
            ((INotifyPropertyChanged) ArchiveVolumeSettingContentControl).PropertyChanged += OnPropertyChanged;
            
            // This first calculation runs whatever the children's validity, so their starting
            // values must already convert to uint.
            CalculateOverwritingPeriod();
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every child property change arrives here, including a change of IsValid itself.
            // While any child is invalid, the previously shown period stays on screen.
            if (ArchivePeriodSettingContentControl.IsValid &&
                ArchiveFilesAmountSettingContentControl.IsValid &&
                ArchiveVolumeSettingContentControl.IsValid)
            {
                CalculateOverwritingPeriod();
            }
        }

        public static ConfigureArchiveViewModel Create(DeviceViewModel deviceViewModel, MainWindowViewModel parentViewModel)
        {
            return ViewModelSource.Create(() => new ConfigureArchiveViewModel(deviceViewModel, parentViewModel));
        }

        private void CalculateOverwritingPeriod()
        {
            var calculation = ArchiveDepthCalculationFactory.GetInstance(string.Empty);

            var paramsInfo = GetParametersInfo();
            
            // Each value goes through Convert.ToUInt32, which throws for negative or oversized
            // numbers. The IsValid guard in OnPropertyChanged keeps such values out after
            // construction.
            var overwritingPeriod = calculation.Calculate(
                Convert.ToUInt32(ArchiveFilesAmountSettingContentControl.ArchiveFilesAmount),
                Convert.ToUInt32(ArchiveVolumeSettingContentControl.ArchiveVolume),
                Convert.ToUInt32(ArchivePeriodSettingContentControl.ArchivePeriod), paramsInfo);
                
            // Only the Days, Hours and Minutes parts reach the resource format, in that order. A
            // result of 3 days, 4 hours and 15 minutes is passed as 3, 4, 15.
            OverwritingPeriod = string.Format(
                Resources.ConfigureArchive_OverwritingPeriodValue, 
                overwritingPeriod.Days, 
                overwritingPeriod.Hours, 
                overwritingPeriod.Minutes
            );
        }

        /// <summary>
        /// Returns one (value size, parameter count) pair for each distinct ArchiveOption.ValueSize
        /// among the device's archive parameters. For example, three parameters of size 4 and one
        /// of size 2 give [(4,3),(2,1)], ordered by first appearance.
        /// </summary>
        private List<Tuple<uint, uint>> GetParametersInfo()
        {
            var archiveParams = DeviceViewModel.Device.AllDeviceParameters
                .Where(param => param.Options
                    .Any(option => option.Name == nameof(ArchiveOption)))
                .Select(param => param)
                .ToList()
                .GroupBy(param => (param.Options.FirstOrDefault(
                    option => option.Name == nameof(ArchiveOption)) as ArchiveOption).ValueSize)
                .ToList();
            
            var res = archiveParams
                .Select(group => new Tuple<uint, uint>(
                    Convert.ToUInt32(@group.Key), 
                    Convert.ToUInt32(group.Count()))
                ).ToList();
            
            return res;
        }
        
        private async Task Write()
        {
            try
            {
                // The online check runs before IsBusy is set. The offline exception falls into the
                // catch below, so an offline device gets the same error notification as any other
                // failure.
                if (await DeviceViewModel.Device.DeviceCommunication.CheckIsOnline() == DeviceOnlineStatus.Offline)
                {
                    throw new DeviceOfflineException(DeviceViewModel.Address);
                }
                DeviceViewModel.IsBusy = true;
                // GetParametersToWrite assigns the new values onto the device's own parameter
                // objects before they are sent.
                await DeviceViewModel.Device.WriteParameters(GetParametersToWrite());
                ParentViewModel.NotificationService.CreateCustomNotification(new NotificationViewModel(
                        Resources.ConfigureArchive_SuccessNotificationHeader,
                        Resources.ConfigureArchive_SuccessNotificationMessage,
                        true
                    ))
                    .ShowAsync();
            }
            catch (Exception)
            {
                // Every failure shows one generic error notification, and the exception itself is
                // not inspected.
                ParentViewModel.NotificationService.CreateCustomNotification(new NotificationViewModel(
                        Resources.ConfigureArchive_ErrorNotificationHeader,
                        Resources.ConfigureArchive_ErrorNotificationMessage,
                        false
                    ))
                    .ShowAsync();
            }
            finally
            {
                // Runs on every path, so the device never stays marked busy after a write attempt.
                DeviceViewModel.IsBusy = false;
            }
        }

        /// <summary>
        /// Each target parameter is found as the first one carrying the named option, then gets the
        /// matching child's current value. The returned list always has three entries, in period,
        /// file count, volume order.
        /// </summary>
        private IReadOnlyList<Parameter> GetParametersToWrite()
        {
            var archivingPeriod = DeviceViewModel.Device.AllDeviceParameters.FirstOrDefault(
                param => param.Options.Any(option => option.Name == nameof(ArchivingPeriodOption)));
            if (archivingPeriod != null) archivingPeriod.Value = ArchivePeriodSettingContentControl.ArchivePeriod;

            var archiveFilesAmount = DeviceViewModel.Device.AllDeviceParameters.FirstOrDefault(
                param => param.Options.Any(option => option.Name == nameof(ArchiveFilesAmountOption)));
            if (archiveFilesAmount != null) archiveFilesAmount.Value = ArchiveFilesAmountSettingContentControl.ArchiveFilesAmount;
            
            var archiveVolume = DeviceViewModel.Device.AllDeviceParameters.FirstOrDefault(
                param => param.Options.Any(option => option.Name == nameof(ArchiveVolumeOption)));
            if (archiveVolume != null) archiveVolume.Value = ArchiveVolumeSettingContentControl.ArchiveVolume;

            var result = new List<Parameter>
            {
                archivingPeriod,
                archiveFilesAmount,
                archiveVolume
            };

            return result;
        }

        private bool CanWrite()
        {
            return ArchivePeriodSettingContentControl.IsValid &&
                   ArchiveFilesAmountSettingContentControl.IsValid &&
                   ArchiveVolumeSettingContentControl.IsValid;
        }

        /// <summary>
        /// Closes the hosting dialog without writing anything to the device.
        /// </summary>
        public void Cancel()
        {
            this.GetService<ICurrentDialogService>().Close();
        }
    }
}
