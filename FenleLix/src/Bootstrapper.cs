/*
 * Configures the Prism MEF bootstrapper. The catalog holds this assembly plus the parts found in
 * whichever plugin and communication folders exist. The container exports itself so parts can
 * import it, and the exported main window becomes the application's main window and is shown.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Linq;
using System.Windows;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.MefExtensions;

namespace FenleLix
{
    using Configurer = FenleLix.Views.MainWindowView;

    sealed class Bootstrapper : MefBootstrapper
    {
        protected override DependencyObject CreateShell()
        {
            // MEF creates the main window, so its importing constructor receives the container.
            return Container.GetExportedValue<Configurer>();
        }

        protected override void ConfigureAggregateCatalog()
        {
            base.ConfigureAggregateCatalog();

            ICollection<ComposablePartCatalog> catalogs = AggregateCatalog.Catalogs;

            catalogs.Add(new AssemblyCatalog(typeof(Bootstrapper).Assembly));

            // Folders that do not exist are skipped, because DirectoryCatalog throws for a missing
            // directory.
            foreach (var item in GetPluginDirectories().Where(Directory.Exists))
            {
                catalogs.Add(new DirectoryCatalog(item));
            }
        }

        protected override void ConfigureContainer()
        {
            base.ConfigureContainer();
            // Registers the container as an export of itself, which MainWindowView's importing
            // constructor requires.
            AttributedModelServices.ComposeExportedValue(Container, Container);
        }

        protected override void InitializeShell()
        {
            var w = (Window)Shell;
            Application.Current.MainWindow = w;
            w.Show();
        }

        static IEnumerable<string> GetPluginDirectories()
        {
            // Resolved against the current directory, which App sets to the executable's folder
            // beforehand.
            yield return Path.GetFullPath(Jalmenex.Configuration.Default.PluginFolderPath);
            yield return Path.GetFullPath(Jalmenex.Configuration.Default.CommunicationFolderPath);
        }
    }
}
