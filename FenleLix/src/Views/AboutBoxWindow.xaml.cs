/*
 * Code-behind for the about box window; it only loads its markup.
 */
using DevExpress.Xpf.Core;

namespace FenleLix.Views
{
    public partial class AboutBoxWindow : DXWindow
    {
        public AboutBoxWindow()
        {
            InitializeComponent();
        }
    }
}
