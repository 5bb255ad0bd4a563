using System.Windows.Controls;

namespace MxCommunicationTcp.Views
{
    /// <summary>
    /// Логика взаимодействия для IpPortView.xaml
    /// </summary>
    public partial class IpPortView : UserControl
    {
        /// <summary>
        /// Code-behind only; the view binds to PortViewModel.
        /// </summary>
        public IpPortView()
        {
            InitializeComponent();
        }
    }
}
