/*
 * Static application facts, recomputed on each access: version values from the executing assembly,
 * the update server and update-history page address, branded support and developer contact texts
 * built from resource formats, and names and paths used by the update routine.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Jalmenex.Configuration;

namespace FenleLix
{
    public static class AppInformation
    {
        /// <summary>
        /// ProductVersion comes from the file's version resource, while AppVersion below is the
        /// assembly version; the two can differ.
        /// </summary>
        public static string AppVersionString => FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion;

        public static System.Version AppVersion => Assembly.GetExecutingAssembly().GetName().Version;

        public static string AppUpdateInfoUrl => UpdateUrl + "/" + AppUpdatePath + "/FullUpdateHistory.html";

        public static string AppUpdatePath => "UniversalConfigurer/Updates";

        public static string UpdateUrl => "https://ftp.vendor.example";

        public static string TechSupportAddress => string.Format(FenleLix.Brand.Properties.Resources.TechSupportAddress,
            FenleLix.Brand.Properties.Resources.CompanyShortName,
            FenleLix.Brand.Properties.Resources.TechSupportEmailAddress);

        public static string DevelopersTeamAddress => string.Format(FenleLix.Brand.Properties.Resources.DevelopersTeamAddress,
            FenleLix.Brand.Properties.Resources.DevelopersTeamEmailAddress);

        public static string UpdaterToolName { get => "Updater.exe"; }

        public static string NewReleasePath { get => "NewRelease"; }

        /// <summary>
        /// Combines the common program-data folder, the application's data subfolder and the fixed
        /// file name UpdateInfo.
        /// </summary>
        public static string IsUpdateChackeEnabledFilePath { get => Path.Combine(Default.ProgramDataPath, Default.AppDataPath, "UpdateInfo"); }
    }
}
