using System.Windows.Controls;

namespace MxCommunicationTcp.Views
{
    /// <summary>
    /// Логика взаимодействия для ScanNetworkView.xaml
    /// </summary>
    public partial class ScanNetworkView : UserControl
    {
        /// <summary>
        /// Code-behind only; no logic lives in this view.
        /// </summary>
        public ScanNetworkView()
        {
            InitializeComponent();
        }
    }
}
