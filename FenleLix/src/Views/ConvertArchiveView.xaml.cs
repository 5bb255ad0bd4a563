/*
 * Code-behind for the archive conversion view; it only loads its markup.
 */
using System.Windows.Controls;

namespace FenleLix.Views
{
    public partial class ConvertArchiveView : UserControl
    {
        public ConvertArchiveView()
        {
            InitializeComponent();
        }
    }
}
