/*
 * Composes the replace-communication screen from the find-device and port editors, each shown
 * through a view bound to a view model passed in at creation.
 */
using System.Windows.Controls;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using MxCommunicationTcp.Views;

namespace MxCommunicationTcp.ViewModels
{
    [POCOViewModel]
    // ReSharper disable once ClassNeverInstantiated.Global
    public class ReplaceCommunicationViewModel
    {
        private readonly FindDeviceViewModel _findDeviceViewModel;
        private readonly PortViewModel _portViewModel;
        /// <summary>
        /// Each read builds a new view, but all share the same view model, so typed values survive
        /// when the view is rebuilt.
        /// </summary>
        public ContentControl FindDeviceContentControl =>
            new FindDeviceView {DataContext = _findDeviceViewModel};

        public ContentControl PortContentControl =>
            new IpPortView {DataContext = _portViewModel};

        public ReplaceCommunicationViewModel(FindDeviceViewModel findDeviceViewModel, PortViewModel portViewModel)
        {
            _findDeviceViewModel = findDeviceViewModel;
            _portViewModel = portViewModel;
        }

        /// <summary>
        /// Use this factory rather than the constructor: ViewModelSource.Create builds the
        /// DevExpress POCO view model type from the constructor call.
        /// </summary>
        public static ReplaceCommunicationViewModel Create(FindDeviceViewModel findDeviceViewModel, PortViewModel portViewModel)
        {
            return ViewModelSource.Create(() =>
                new ReplaceCommunicationViewModel(findDeviceViewModel, portViewModel));
        }
    }
}
