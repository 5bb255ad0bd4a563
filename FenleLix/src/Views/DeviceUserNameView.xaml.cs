/*
 * Code-behind for the device user name view; it only loads its markup.
 */
using System.Windows.Controls;

namespace FenleLix.Views
{
    public partial class DeviceUserNameView : UserControl
    {
        public DeviceUserNameView()
        {
            InitializeComponent();
        }
    }
}
