/*
 * Code-behind for the firmware update view; it only loads its markup.
 */
using System.Windows.Controls;

namespace FenleLix.Views
{
    public partial class FirmwareUpdaterView : UserControl
    {
        public FirmwareUpdaterView()
        {
            InitializeComponent();
        }
    }
}
