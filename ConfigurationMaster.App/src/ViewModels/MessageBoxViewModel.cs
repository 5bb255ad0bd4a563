/*
 * Backs a yes/no dialog whose button labels come from localized text and whose two commands are
 * supplied by the caller. The constructor hides the minimize, maximize and close title-bar
 * buttons, so the dialog is answered through the confirm and cancel commands.
 */
using ConfigurationMaster.App.Localization;
using System.Windows.Input;

namespace ConfigurationMaster.App.ViewModels
{
    public class MessageBoxViewModel : WindowViewModelBase
    {        
        public string YesText { get; } = MessageBox.YesButtonText;
        public string NoText { get; } = MessageBox.NoButtonText;
        public string Content { get; } 

        public ICommand ConfirmCommand { get; } 
        public ICommand CancelCommand { get; } 

        public MessageBoxViewModel(string content, string title, ICommand confirmCommand, ICommand cancelCommand)
        {
            ConfirmCommand = confirmCommand;
            CancelCommand = cancelCommand;

            Content = content;
            WindowCaption = title;

            ShowCloseButton = false;               
            ShowMaximazeButton = false;
            ShowMinimizeButton = false;
        }
    }
}
