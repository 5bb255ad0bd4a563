/*
 * Converts archive files from a chosen source folder into a chosen destination through
 * IConvertArchiveService, and asks for confirmation before stopping or closing during a run.
 * Picking a source folder triggers a scan for convertible files, which sets the validity flags and
 * the file list message. ConvertCommand is enabled only when both paths are set and the source is
 * valid. Each run gets a fresh cancellation token source, blocks closing, and maps each outcome to
 * a notification, and the finally block always restores the idle state. Stop and ConfirmClosing
 * both show the confirmation dialog and cancel the current token only when the user confirms.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Configurer.CommonObjects.Exceptions;
using Configurer.CommonObjects.Services;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using Ookii.Dialogs.Wpf;
using FenleLix.InfrastructureLayer.Adapters;
using FenleLix.Localization.Properties;

namespace FenleLix.ViewModels.ArchiveViewModels
{
    [POCOViewModel]
    public class ConvertArchiveViewModel : ViewModelBase, IConfirmClosingViewModel, IAllowCloseViewModel
    {
        private readonly IConvertArchiveService _convertArchiveService;
        /// <summary>
        /// Non-null only while Convert is running, so Stop and ConfirmClosing reach it through ?.
        /// and do nothing between runs.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        public virtual string SourceFolderPath { get; set; }
        public virtual string DestinationFolderPath { get; set; }
        public virtual bool KeepMetadata { get; set; }
        public virtual bool IsProcessing { get; set; }
        /// <summary>
        /// True only when a non-empty source folder holds no convertible files.
        /// </summary>
        public virtual bool IsSourceFolderInvalid { get; set; }
        public virtual bool HasConvertibleFiles { get; set; }
        public virtual string ConvertibleFilesMessage { get; set; }
        /// <summary>
        /// Set when the last run hit InsufficientDiskSpaceException. It is cleared when a new run
        /// starts or the destination changes.
        /// </summary>
        public virtual bool IsDiskSpaceInsufficient { get; set; }

        /// <summary>
        /// False for the whole of a Convert run and true at all other times.
        /// </summary>
        public bool AllowClose { get; private set; } = true;

        public DelegateCommand SelectSourceFolderCommand { get; }
        public DelegateCommand SelectDestinationFolderCommand { get; }
        public AsyncCommand ConvertCommand { get; }
        public DelegateCommand StopCommand { get; }

        private MainWindowViewModel ParentViewModel { get; }

        protected ICurrentDialogService CurrentDialogService => this.GetService<ICurrentDialogService>();

        protected ConvertArchiveViewModel(MainWindowViewModel parentViewModel, IConvertArchiveService convertArchiveService)
        {
            ParentViewModel = parentViewModel;
            _convertArchiveService = convertArchiveService;

            SelectSourceFolderCommand = new DelegateCommand(SelectSourceFolder);
            SelectDestinationFolderCommand = new DelegateCommand(SelectDestinationFolder);

            ConvertCommand = new AsyncCommand(
                Convert, CanConvert);
            StopCommand = new DelegateCommand(Stop);
        }

        public static ConvertArchiveViewModel Create(MainWindowViewModel parentViewModel, IConvertArchiveService convertArchiveService)
        {
            var viewModel = ViewModelSource.Create(() => new ConvertArchiveViewModel(parentViewModel, convertArchiveService));
            // Set after the proxy is created, so metadata is kept unless the user turns it off.
            viewModel.KeepMetadata = true;
            return viewModel;
        }

        private void SelectSourceFolder()
        {
            // The dialog opens at the current path. Cancelling it leaves SourceFolderPath
            // untouched, so the folder scan does not run again.
            var dialog = new VistaFolderBrowserDialog { Description = Resources.ConvertArchive_SourceFolderLabel, UseDescriptionForTitle = true, SelectedPath = SourceFolderPath };
            var showDialog = dialog.ShowDialog();

            if (showDialog == true)
            {
                SourceFolderPath = dialog.SelectedPath;
            }
        }

        private void SelectDestinationFolder()
        {
            var dialog = new VistaFolderBrowserDialog { Description = Resources.ConvertArchive_DestinationFolderLabel, UseDescriptionForTitle = true, SelectedPath = DestinationFolderPath };
            var showDialog = dialog.ShowDialog();

            if (showDialog == true)
            {
                DestinationFolderPath = dialog.SelectedPath;
            }
        }

        /// <summary>
        /// An empty source is never flagged invalid, so the empty-path checks are needed alongside
        /// IsSourceFolderInvalid.
        /// </summary>
        private bool CanConvert()
        {
            return !string.IsNullOrEmpty(SourceFolderPath) &&
                   !string.IsNullOrEmpty(DestinationFolderPath) &&
                   !IsSourceFolderInvalid;
        }

        private async Task Convert()
        {
            // A new source for every run, so an earlier cancellation cannot affect this one.
            _cancellationTokenSource = new CancellationTokenSource();
            IsProcessing = true;
            AllowClose = false;
            IsDiskSpaceInsufficient = false;

            try
            {
                await _convertArchiveService.ConvertArchive(SourceFolderPath, DestinationFolderPath, KeepMetadata,
                    _cancellationTokenSource.Token);

                // The continuation runs after the success notification finishes and opens the
                // destination folder if the user activated the notification.
                ParentViewModel.NotificationService.CreateCustomNotification(new NotificationViewModel(
                        Resources.ConvertArchive_ButtonTxt, Resources.ConvertArchive_SuccessMessage, true))
                    .ShowAsync()
                    .ContinueWith(OnSuccessNotificationClick);
            }
            catch (OperationCanceledException)
            {
                // The catch order matters. Cancellation, disk space and per-file errors must come
                // before the general catch, which would otherwise take them and show the generic
                // message.
                ParentViewModel.NotificationService.CreateCustomNotification(new NotificationViewModel(
                        Resources.ConvertArchive_ButtonTxt, Resources.ConvertArchive_CancelledMessage, false))
                    .ShowAsync();
            }
            catch (InsufficientDiskSpaceException)
            {
                IsDiskSpaceInsufficient = true;

                ParentViewModel.NotificationService.CreateCustomNotification(new NotificationViewModel(
                        Resources.ConvertArchive_ButtonTxt, Resources.ConvertArchive_DiskSpaceWarningMessage, false))
                    .ShowAsync();
            }
            catch (ArchiveFileProcessingException ex)
            {
                // ex.FileName fills the resource format, so the user sees which file failed.
                ParentViewModel.NotificationService.CreateCustomNotification(new NotificationViewModel(
                        Resources.ConvertArchive_ButtonTxt, string.Format(Resources.ConvertArchive_FileProcessingErrorMessage, ex.FileName), false))
                    .ShowAsync();
            }
            catch (Exception)
            {
                ParentViewModel.NotificationService.CreateCustomNotification(new NotificationViewModel(
                        Resources.ConvertArchive_ButtonTxt, Resources.ConvertArchive_ErrorMessage, false))
                    .ShowAsync();
            }
            finally
            {
                // Disposed and cleared on every outcome, which turns later Stop or ConfirmClosing
                // calls into no-ops.
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
                IsProcessing = false;
                AllowClose = true;
            }
        }

        private void OnSuccessNotificationClick(Task<NotificationResult> notificationTask)
        {
            // A faulted or unfinished task has no usable Result. The folder opens only for a
            // completed notification that reports Activated.
            if (!notificationTask.IsCompleted || notificationTask.IsFaulted)
            {
                return;
            }

            if (notificationTask.Result == NotificationResult.Activated)
            {
                Process.Start(DestinationFolderPath);
            }
        }

        private void Stop()
        {
            // Declining the confirmation leaves the run going.
            if (ShowCloseConfirmation())
            {
                _cancellationTokenSource?.Cancel();
            }
        }

        /// <summary>
        /// Returns false, which keeps the view open, when the user declines. On confirmation it
        /// cancels any running conversion and allows the close without waiting for the run to end.
        /// </summary>
        public bool ConfirmClosing()
        {
            if (!ShowCloseConfirmation())
            {
                return false;
            }

            _cancellationTokenSource?.Cancel();

            return true;
        }

        private bool ShowCloseConfirmation()
        {
            var viewModel = ConvertArchiveCloseConfirmationViewModel.Create();
            ParentViewModel.ConvertArchiveCloseConfirmationDialogService.ShowDialog(new List<UICommand>(), Resources.ConvertArchive_Title, viewModel);
            // ShowDialog returns only after the confirmation dialog closes, so Confirmed already
            // holds the user's choice here.
            return viewModel.Confirmed;
        }
        
        /// <summary>
        /// The POCO proxy calls this when SourceFolderPath changes. With two convertible files, the
        /// message lists their names joined as "first, second". With none, the folder counts as
        /// invalid unless the path is empty, and the message is cleared.
        /// </summary>
        protected void OnSourceFolderPathChanged()
        {
            var convertibleFileNames = _convertArchiveService.GetConvertibleFileNames(SourceFolderPath);
            HasConvertibleFiles = convertibleFileNames.Count > 0;

            IsSourceFolderInvalid = !string.IsNullOrEmpty(SourceFolderPath) && !HasConvertibleFiles;

            ConvertibleFilesMessage = HasConvertibleFiles
                ? string.Format(Resources.ConvertArchive_ConvertibleFilesMessage, string.Join(", ", convertibleFileNames))
                : null;

            // Refreshes the Convert button's enabled state straight away with the new validity.
            ConvertCommand.RaiseCanExecuteChanged();
        }

        protected void OnDestinationFolderPathChanged()
        {
            // Any disk-space warning referred to the previous destination, so it is cleared.
            IsDiskSpaceInsufficient = false;
            ConvertCommand.RaiseCanExecuteChanged();
        }
    }
}
