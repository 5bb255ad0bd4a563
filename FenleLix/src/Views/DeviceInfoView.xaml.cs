/*
 * Device information window. Each time a grid's data source is replaced, its table view fits every
 * column to its content and the grid clears its selection.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;

namespace FenleLix.Views
{
    public partial class DeviceInfoView : DXWindow
    {
        public DeviceInfoView()
        {
            InitializeComponent();
        }

        private void DataControlBase_OnItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e)
        {
            (((GridControl)sender).View as TableView)?.BestFitColumns();
            ((GridControl)sender).UnselectAll();
        }
    }
}
