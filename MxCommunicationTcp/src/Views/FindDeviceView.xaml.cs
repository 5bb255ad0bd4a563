using System.Windows.Controls;

namespace MxCommunicationTcp.Views
{
    /// <summary>
    /// Логика взаимодействия для FindDeviceView.xaml
    /// </summary>
    public partial class FindDeviceView : UserControl
    {
        /// <summary>
        /// Code-behind only; the view binds to FindDeviceViewModel.
        /// </summary>
        public FindDeviceView()
        {
            InitializeComponent();
        }
    }
}
