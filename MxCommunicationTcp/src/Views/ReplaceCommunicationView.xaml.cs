/*
 * Code-behind of the replace-communication control; the constructor only loads its XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace MxCommunicationTcp.Views
{
    /// <summary>
    /// Логика взаимодействия для ReplaceCommunicationView.xaml
    /// </summary>
    public partial class ReplaceCommunicationView : UserControl
    {
        public ReplaceCommunicationView()
        {
            InitializeComponent();
        }
    }
}
