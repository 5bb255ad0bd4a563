/*
 * Code-behind for the copy values grid view; it only loads its markup.
 */
using System.Windows.Controls;

namespace FenleLix.Views
{
    public partial class CopyValuesView : UserControl
    {
        public CopyValuesView()
        {
            InitializeComponent();
        }
    }
}
