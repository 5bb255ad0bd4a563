/*
 * Code-behind for the splash window; it only loads its markup.
 */
using System.Windows;

namespace FenleLix.Views
{
    public partial class SplashImage : Window
    {
        public SplashImage()
        {
            InitializeComponent();
        }
    }
}
