/*
 * Main ribbon window, built by MEF with the container injected. It creates its view model, starts
 * the update routine and fills the view model's imports from the container. Once loaded, the
 * window activates itself and notifies the view model, and it refocuses itself when the graphics
 * utility client disconnects.
 */
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Ribbon;
using Microsoft.Practices.Prism.Modularity;
using Jalmenex.GraphicsUtility.Messages.Services;
using Configuration = Jalmenex.Configuration.Config;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using FenleLix.ViewModels;
using Microsoft.Practices.Prism.MefExtensions;

namespace FenleLix.Views
{
    [Export]
    public partial class MainWindowView : DXRibbonWindow
    {
        [ImportingConstructor]
        public MainWindowView(CompositionContainer container)
        {
            var viewModel = ViewModelSource.Create<MainWindowViewModel>();
            viewModel.StartUpdateRoutine();
            container.ComposeParts(viewModel);
            // The data context is set before InitializeComponent so bindings in the markup resolve
            // against the view model as soon as they load.
            DataContext = viewModel;
            InitializeComponent();
            Loaded += (sender, args) =>
                      {
                          this.Activate();
                          viewModel.Loaded();
                      };

            viewModel.GraphicsUtilityCommunicationService.OnClientConnectionChanged += ConnectionChangedHandler;
        }

        /// <summary>
        /// Focus goes through the application dispatcher so it runs on the UI thread, whichever
        /// thread raised the event.
        /// </summary>
        private void ConnectionChangedHandler(bool connected)
        {
            if (!connected)
            {
                Application.Current.Dispatcher.Invoke(Focus);
            }
        }
    }
}
