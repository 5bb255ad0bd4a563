/*
 * Runs application startup: it takes the UI culture from saved settings or, when none is saved,
 * from a registry value set at install time, saves it and applies it to the current thread and
 * every later thread. It then shows a splash window on its own STA thread while analytics, logging
 * and the dispatcher exception hook are set up. Next it moves the working directory to the
 * executable's folder and lets the MEF bootstrapper build and show the main window, then closes
 * the splash across threads. A failure during startup, or any later exception on the UI
 * dispatcher, is reported, logged, shown in a message box and ends the process with exit code 1.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace FenleLix
{
    using InfrastructureLayer.Details.Analytics;
    using ApplicationLayer.Analytics;
    using Configuration = Jalmenex.Configuration.Config;
    using Microsoft.Win32;
    using Jalmenex.Common.Tools.Logging;
    using Jalmenex.Common.Tools.WPFControls.WPFMessageBox;
    using Jalmenex.Configuration;
    using FenleLix.Localization.Properties;
    using Microsoft.Practices.Prism.MefExtensions;
    using Views;

    public partial class App
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                var culture = Properties.Settings.Default.CurrentCulture;
                // An empty saved culture is the only case that reads the registry. A value found
                // there is saved, so later starts skip the registry lookup.
                if (string.IsNullOrEmpty(culture))
                {
                    var wizardCult = GetWizardLocalization();
                    if (!string.IsNullOrEmpty(wizardCult))
                    {
                        culture = wizardCult;
                        Properties.Settings.Default.CurrentCulture = wizardCult;
                        Properties.Settings.Default.Save();
                    }
                }
                // With neither source set, the threads keep the operating system's culture.
                if (!string.IsNullOrEmpty(culture))
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
                    // The default-thread cultures make threads created after this point, including
                    // the splash thread below, use the same culture.
                    CultureInfo.DefaultThreadCurrentCulture = new CultureInfo(culture);
                    CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(culture);
                }
                Window splash = null;
                var splashShown = new ManualResetEventSlim(false);
                // The splash gets its own thread and dispatcher loop so it keeps painting while
                // the UI thread is busy in the bootstrapper. Making it a background thread means
                // it cannot keep the process alive.
                var th = new Thread(() =>
                {
                    splash = new SplashImage();
                    splash.Show();
                    splashShown.Set();
                    Dispatcher.Run();
                }) { IsBackground = true };
                th.SetApartmentState(ApartmentState.STA);
                th.Start();

                AnalyticsFacade.Initialize(new YandexAnalytics());

                JalmenexLogging.ReconfigLoggers(Configuration.LoggingPath, Configuration.SnifferLoggingPath, Configuration.WatchLoggingPath);
                JalmenexLogging.LogInfoMessage(GetType(), ExtensionsClass.GetCurrentMethodName(), "CONFIGURER STARTING", "CONFIGURER STARTING", "");
                JalmenexLogging.LogInfoMessage(GetType(), ExtensionsClass.GetCurrentMethodName(), Environment.CommandLine, "Arguments");

                // The hook is attached before the bootstrapper runs, so exceptions raised by the
                // main window on the UI dispatcher reach the handler below.
                Dispatcher.UnhandledException += OnDispatcherUnhandledException;

                // The base call raises the Startup event, so the theme is set here, before any
                // DevExpress window is created.
                base.OnStartup(e);

                var currentFolder = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                JalmenexLogging.LogInfoMessage(GetType(), ExtensionsClass.GetCurrentMethodName(), currentFolder, "Path");
                // Path.GetFullPath in the bootstrapper resolves relative plugin folder paths
                // against this directory, so this must happen before Run.
                Directory.SetCurrentDirectory(currentFolder);
                new Bootstrapper().Run();

                splashShown.Wait();
                CloseWindowSafe(splash);
            }
            catch (Exception ex)
            {
                AnalyticsFacade.Instance.SendExceptionInfoAsync(ex);
                JalmenexLogging.LogErrorException(typeof(App), "OnDispatcherUnhandledException", "", ex);
                WPFMessageBox.Show(string.Empty, Resources.ApplicationUnknownError,
                    $"{ex.Source} \n {ex.StackTrace} \n {ex.InnerException} \n {ex.Message}",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
                Shutdown(1);
            }
        }

        /// <summary>
        /// Reads the installer's language from HKEY_LOCAL_MACHINE and casts the stored value to
        /// string.
        /// </summary>
        private string GetWizardLocalization()
        {
            return (string)RegistryExtensions.GetRegValue(Jalmenex.Configuration.Default.LocalizationWizardRegistryPath,
                    Jalmenex.Configuration.Default.LocalizationWizardRegistryKey, RegistryHive.LocalMachine);
        }

        /// <summary>
        /// Calls Close directly on the window's own thread. From any other thread it invokes Close
        /// synchronously through that window's dispatcher, because WPF windows can only be used
        /// from the thread that created them.
        /// </summary>
        private void CloseWindowSafe(Window w)
        {
            if (w.Dispatcher.CheckAccess())
            {
                w.Close();
            }
            else
            {
                w.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(w.Close));
            }
        }

        /// <summary>
        /// Reports the exception the same way as the startup catch, then calls Shutdown(1) after
        /// the message box is dismissed.
        /// </summary>
        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            AnalyticsFacade.Instance.SendExceptionInfoAsync(e.Exception);
            JalmenexLogging.LogErrorException(typeof(App), "OnDispatcherUnhandledException", "", e.Exception);
            WPFMessageBox.Show("OnDispatcherUnhandledException", Resources.ApplicationUnknownError,
                $"{e.Exception.Source} \n {e.Exception.StackTrace} \n {e.Exception.InnerException} \n {e.Exception.Message}",
                MessageBoxButton.OK, MessageBoxImage.Hand);
            Shutdown(1);
        }
        private void OnAppStartup_UpdateThemeName(object sender, StartupEventArgs e)
        {
            DevExpress.Xpf.Core.ApplicationThemeHelper.ApplicationThemeName = "Office2016White";
        }
    }
}
