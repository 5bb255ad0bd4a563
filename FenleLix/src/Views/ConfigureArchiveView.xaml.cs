/*
 * Code-behind for the archive setup view; it only loads its markup.
 */
using System.Windows.Controls;

namespace FenleLix.Views
{
    public partial class ConfigureArchiveView : UserControl
    {
        public ConfigureArchiveView()
        {
            InitializeComponent();
        }
    }
}
