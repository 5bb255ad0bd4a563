/*
 * Code-behind for the firmware download view; it only loads its markup.
 */
using System.Windows.Controls;

namespace FenleLix.Views
{
    public partial class FirmwareDownloaderView : UserControl
    {
        public FirmwareDownloaderView()
        {
            InitializeComponent();
        }
    }
}
