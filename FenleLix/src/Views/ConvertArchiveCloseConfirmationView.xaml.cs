/*
 * Code-behind for the confirmation shown when closing archive conversion; it only loads its
 * markup.
 */
using System.Windows.Controls;

namespace FenleLix.Views
{
    public partial class ConvertArchiveCloseConfirmationView : UserControl
    {
        public ConvertArchiveCloseConfirmationView()
        {
            InitializeComponent();
        }
    }
}
