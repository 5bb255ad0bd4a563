/*
 * Loads the description text shown for a wizard step. It resolves the directory of the device's
 * configuration file, derives a file name from the step's description URL, and reads that file
 * into the observable Description property. Both properties raise change notifications.
 */
using ConfigurationMaster.App.Services;
using ConfigurationMaster.Model;
using System.IO;
using ReactiveUI;
using NLog;
using System.Linq;

namespace ConfigurationMaster.App.ViewModels
{
    public class TabContentDescriptionViewModel : WindowViewModelBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private string _configurationPath;

        private string _description;

        internal string ConfigurationPath
        {
            get => _configurationPath;
            private set => this.RaiseAndSetIfChanged(ref _configurationPath, value);
        }

        internal string Description
        {
            get => _description;
            private set => this.RaiseAndSetIfChanged(ref _description, value);
        }

        public void SetStep(IDeviceContext context, Step step)
        {
            Logger.Info("Opening description for step " + step.Name);
            try
            {
                // Path.GetDirectoryName returns null for a null path or a root path. In that case
                // there is no folder to resolve against, so Description keeps its previous value.
                ConfigurationPath = Path.GetDirectoryName(context.GetConfigurationFilePath());

                if (ConfigurationPath == null)
                    return;

                // Only the text after the last colon is used as the file name. For example,
                // "docs:intro.txt" becomes "intro.txt", and a URL with no colon is used whole. The
                // file is looked up next to the configuration file.
                var descriptionFileName = step.Options?.DescriptionUrl?.Split(':').LastOrDefault();

                if (descriptionFileName == null || string.IsNullOrEmpty(descriptionFileName))                
                    return;                
                
                // A missing or unreadable file throws here. The catch block below logs the error
                // and rethrows it to the caller.
                var lines = File.ReadAllLines(Path.Combine(ConfigurationPath, descriptionFileName));

                Description = string.Join(System.Environment.NewLine, lines);
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex, "error reading description");
                throw;
            }
        }
    }
}
