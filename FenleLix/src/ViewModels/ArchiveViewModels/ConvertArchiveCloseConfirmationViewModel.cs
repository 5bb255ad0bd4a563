/*
 * Backs the dialog that asks whether to abandon a running archive conversion, and the caller reads
 * Confirmed after it closes. ContinueCommand records false and CloseCommand records true before
 * closing the dialog, so Confirmed means the user chose to stop. Closing the dialog any other way
 * leaves Confirmed at its default of false.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using FenleLix.Localization.Properties;

namespace FenleLix.ViewModels.ArchiveViewModels
{
    [POCOViewModel]
    public class ConvertArchiveCloseConfirmationViewModel : ViewModelBase
    {
        public bool Confirmed { get; private set; }
        public DelegateCommand ContinueCommand { get; }
        public DelegateCommand CloseCommand { get; }

        protected ICurrentDialogService CurrentDialogService => this.GetService<ICurrentDialogService>();

        protected ConvertArchiveCloseConfirmationViewModel()
        {
            ContinueCommand = new DelegateCommand(Continue);
            CloseCommand = new DelegateCommand(Close);
        }

        public static ConvertArchiveCloseConfirmationViewModel Create()
        {
            return ViewModelSource.Create(() => new ConvertArchiveCloseConfirmationViewModel());
        }

        private void Continue()
        {
            Confirmed = false;
            CurrentDialogService.Close();
        }

        private void Close()
        {
            Confirmed = true;
            CurrentDialogService.Close();
        }
    }
}
