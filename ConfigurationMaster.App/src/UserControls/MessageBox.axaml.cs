/*
 * Shows a modal yes/no dialog and hands back the user's choice as a task. Show builds the window
 * through the private constructor, whose two commands record a result and then close the window.
 * The Closed event then completes a TaskCompletionSource with that recorded result.
 */
using Avalonia;
using Avalonia.Controls;
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.App.ViewModels;
using ReactiveUI;
using System.Threading.Tasks;

namespace ConfigurationMaster.App.UserControls
{
    public partial class MessageBox : TemplatedControls.AppWindowBase<MessageBoxViewModel>
    {
        public MessageBox()
        {

        }

        private MessageBox(string text, string title)
        {
            InitializeComponent();
            
            var yesCommand = ReactiveCommand.Create(() =>
            {
                _messageBoxResult = MessageBoxResult.Yes;
                Close(_messageBoxResult);
            });

            var noCommand = ReactiveCommand.Create(() =>
            {
                _messageBoxResult = MessageBoxResult.No;
                Close(_messageBoxResult);
            });

            var viewModel = new MessageBoxViewModel(text, title, yesCommand, noCommand);
            DataContext = viewModel;
            Title = title;

        }

        /// <summary>
        /// Starts as No, so closing the window any way other than the Yes command yields No.
        /// </summary>
        private MessageBoxResult _messageBoxResult = MessageBoxResult.No;

        private MessageBoxResult GetResult() => _messageBoxResult;

        public static Task<MessageBoxResult> Show(string text, string title, Window owner)
        {
            var msBox = new MessageBox(text, title);
            TaskCompletionSource<MessageBoxResult> tcs =
                new TaskCompletionSource<MessageBoxResult>();
            // The returned task completes only when the window closes, carrying the result the
            // commands last stored.
            msBox.Closed += (_, _) => tcs.TrySetResult(msBox.GetResult());
            msBox.ShowDialog(owner);
            return tcs.Task;
        }
    }
}
