/*
 * Code-behind for the device communication view; it only loads its markup and nothing else.
 */
using System.Windows.Controls;

namespace FenleLix.Views
{
    public partial class DeviceCommunicationView : UserControl
    {
        public DeviceCommunicationView()
        {
            InitializeComponent();
        }
    }
}
