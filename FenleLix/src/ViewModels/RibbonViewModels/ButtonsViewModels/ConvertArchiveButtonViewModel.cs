/*
 * Offers an always-enabled ribbon button that converts saved archive files without needing any
 * device to be selected. Each click records the use in usage statistics, then builds a new parser
 * and wraps it in a conversion service. That service and the main window view model are handed to
 * the conversion dialog's view model, which is shown modally through the main window's dialog
 * service.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using FenleLix.Localization.Properties;
using UIThemes;
using FenleLix.Classes;
using FenleLix.ViewModels.ArchiveViewModels;
using CommonMxCommunication.Interfaces.Auxiliary;
using CommonMxCommunication.Services;
using CommonMxCommunication.Strategies.Auxiliary;

namespace FenleLix.ViewModels.RibbonViewModels.ButtonsViewModels
{
    /// <summary>
    ///     Кнопка функции конвертирования данных архива
    /// </summary>
    [POCOViewModel]
    public class ConvertArchiveButtonViewModel : BaseRibbonButtonViewModel
    {
        public ConvertArchiveButtonViewModel(MainWindowViewModel parentViewModel)
        {
            ParentViewModel = parentViewModel;
            // Both tooltips are the same text and IsEnabled starts true, since conversion works on
            // files rather than on the device selection.
            Button = ViewModelSource.Create(() => new MenuButtonViewModel
            {
                Command = new AsyncCommand(ConvertArchive, CanBeExecuted),
                Title = Resources.ConvertArchive_ButtonTxt,
                EnabledTooltip = Resources.ConvertArchive_ButtonTooltip,
                DisabledTooltip = Resources.ConvertArchive_ButtonTooltip,
                SmallImageBitmap = Icons16Pixel.ConvertArchive,
                LargeImageBitmap = Icons32Pixel.ConvertArchive,
                IsVisible = true,
                IsEnabled = true
            });
        }

        /// <summary>
        ///     Метод создания экземпляра
        /// </summary>
        /// <param name="parentViewModel">Вм ленты</param>
        public static ConvertArchiveButtonViewModel Create(MainWindowViewModel parentViewModel)
        {
            // Created through ViewModelSource so that the DevExpress POCO subclass, with its
            // change notifications, is used instead of the plain class.
            return ViewModelSource.Create(() => new ConvertArchiveButtonViewModel(parentViewModel));
        }

        /// <summary>
        ///     Проверка доступности функционала конвертирования архива
        /// </summary>
        private bool CanBeExecuted()
        {
            // Returns true unconditionally, so the command never depends on which devices are
            // selected.
            return true;
        }

        /// <summary>
        ///     Выполнить конвертирование архива
        /// </summary>
        private async Task ConvertArchive()
        {
            await ButtonsClickingProcessor.SendAnalytics(ButtonsGroups.Functions, Resources.ConvertArchive_ButtonTxt);
            // A fresh parser and service are built on every click, so no conversion state carries
            // over between dialog sessions.
            IArchiveParser archiveParser = new ArchiveParserVersion2();
            var convertArchiveService = new ConvertArchiveService(archiveParser);
            var viewModel = ConvertArchiveViewModel.Create(ParentViewModel, convertArchiveService);

            ParentViewModel.ConvertArchiveDialogService.ShowDialog(
                new List<UICommand>(),
                Resources.ConvertArchive_Title,
                viewModel);
        }
    }
}
