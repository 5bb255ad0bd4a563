/*
 * Code-behind for the traffic capture view; it only loads its markup.
 */
using System.Windows.Controls;

namespace FenleLix.Views
{
    public partial class SnifferView : UserControl
    {
        public SnifferView()
        {
            InitializeComponent();
        }
    }
}
