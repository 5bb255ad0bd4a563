/*
 * Installs firmware packages for device auto-detection and spreads their zipped contents over
 * local folders. For each package, a PackageManager on this instance's repository installs it
 * under the auto-detection firmware path. If the installed version folder holds a .zip, its
 * entries are extracted by extension into three places: a configuration folder, the version folder
 * itself and a firmware-path folder. The zip files are then deleted. Each package gets its own
 * result keyed by Id, so one failure does not stop the others.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using NuGet;
using Configurer.CommonObjects.Firmware;

namespace CommonMxCommunication.Services
{
    public class FirmwareAutoDownloader
    {
        /// <summary>
        /// Replaced on every call to DownloadAutoDetectionPackages.
        /// </summary>
        private IReadOnlyList<IPackage> PackagesToInstall { get; set; }
        /// <summary>
        /// Code page passed to ZipFile.Open to read entry names.
        /// </summary>
        private const int CodePageNumber = 866;

        private const string ConfigFileExtension = "owencfg";
        private const string PrgFileExtension = "prg";
        private const string BuildInFirmwareFileExtension = "fw";
        private const string FirmwareProgramFileExtension = "exe";
        private const string FirmwarePathFileExtension = "json";
        private const string ArchiveFileExtension = "zip";

        /// <summary>
        /// Загружает в локальную директорию данные для автоопределения
        /// </summary>
        /// <param name="packagesToInstall">Список устройств для автоопределения</param>
        /// <returns>Список пар (Идентификатор пакета, Результат загрузки)</returns>
        public IEnumerable<KeyValuePair<string, DownloadResult>> DownloadAutoDetectionPackages(IReadOnlyList<IPackage> packagesToInstall)
        {
            PackagesToInstall = packagesToInstall;

            List<KeyValuePair<string, DownloadResult>> downloadResults = new();

            foreach (var package in PackagesToInstall)
            {
                try
                {
                    // The install root is the firmware files path, then Title, then Id.
                    string installationPath =
                        Path.Combine(Jalmenex.Configuration.Default.AutoDetectionFirmwareFilesPath, package.Title, package.Id);
                    // A new manager is created per package because each install root differs. All
                    // of them share the repository held by this instance.
                    PackageManager packageManager = new PackageManager(PackageRepository, installationPath);

                    packageManager.InstallPackage(package.Id, package.Version);

                    // The version folder is the first subfolder whose name ends with the version
                    // text, e.g. "Dev.1.2.0" for 1.2.0. If none matches, nothing is unpacked and
                    // the package still counts as Success.
                    var firmwareDirectory = Directory.GetDirectories(installationPath).FirstOrDefault(directory => directory.EndsWith(package.Version.ToString()));
                    if(firmwareDirectory != null)
                    {
                        if (Directory.EnumerateFiles(firmwareDirectory).Any(file => file.EndsWith("." + ArchiveFileExtension)))
                        {
                            UnzipArchiveFromPackage(package, firmwareDirectory);
                        }
                    }

                    downloadResults.Add(new KeyValuePair<string, DownloadResult>(package.Id, DownloadResult.Success));
                }
                catch (WebException)
                {
                    // A WebException from installing or unpacking maps to NoInternetConnection;
                    // any other exception maps to Fail, and the loop moves on.
                    downloadResults.Add(new KeyValuePair<string, DownloadResult>(package.Id, DownloadResult.NoInternetConnection));
                }
                catch (Exception)
                {
                    downloadResults.Add(new KeyValuePair<string, DownloadResult>(package.Id, DownloadResult.Fail));
                }

            }

            return downloadResults;
        }

        private static void UnzipArchiveFromPackage(IPackageMetadata package, string targetFirmwareDirectory)
        {
            // Both target folders are created if missing before anything is extracted.
            string configurationDirectory = GetConfigurationDirectoryPath(package);
            string firmwarePathDirectory = GetFirmwarePathDirectoryPath(package);

            UnpackArchiveByFolders(configurationDirectory, targetFirmwareDirectory, firmwarePathDirectory);
            // Runs after UnpackArchiveByFolders has returned and disposed the archive, so the zip
            // is closed when it is deleted.
            ClearTemporaryFilesFrom(targetFirmwareDirectory);
        }

        private static string GetConfigurationDirectoryPath(IPackageMetadata package)
        {
            // Path pattern: configuration path, Title, Id, then "Id.Version".
            var result = Path.Combine(Jalmenex.Configuration.Default.AutoDetectionDevicesConfigurationPath, package.Title, package.Id, package.Id + "." + package.Version?.ToString());
            if(!Directory.Exists(result))
                Directory.CreateDirectory(result);
            return result;
        }

        private static string GetFirmwarePathDirectoryPath(IPackageMetadata package)
        {
            var result = Path.Combine(Jalmenex.Configuration.Default.AutoDetectionFirmwareLocalConfigsPath, package.Title, package.Id, package.Id + "." + package.Version?.ToString());
            if (!Directory.Exists(result))
                Directory.CreateDirectory(result);
            return result;
        }

        private static void UnpackArchiveByFolders(string configurationDirectory, string firmwareDirectory, string firmwarePathDirectory)
        {
            // Only the first zip in the folder is opened, yet ClearTemporaryFilesFrom later
            // deletes every zip there.
            var firmwareArchivePackage = Directory.GetFiles(firmwareDirectory).FirstOrDefault(file => file.EndsWith("." + ArchiveFileExtension));
            using var archive = ZipFile.Open(firmwareArchivePackage, ZipArchiveMode.Read, Encoding.GetEncoding(CodePageNumber));

            foreach (var zipEntry in archive.Entries)
            {
                // Extensions are matched case-insensitively. .owencfg and .prg go to the
                // configuration folder, .fw and .exe next to the zip, and .json to the
                // firmware-path folder; other entries are skipped.
                if (zipEntry.FullName.EndsWith("." + ConfigFileExtension, StringComparison.OrdinalIgnoreCase))
                    ExtractArchiveEntry(zipEntry, configurationDirectory);

                if (zipEntry.FullName.EndsWith("." + PrgFileExtension, StringComparison.OrdinalIgnoreCase))
                    ExtractArchiveEntry(zipEntry, configurationDirectory);

                if (zipEntry.FullName.EndsWith("." + BuildInFirmwareFileExtension, StringComparison.OrdinalIgnoreCase))
                    ExtractArchiveEntry(zipEntry, firmwareDirectory);

                if (zipEntry.FullName.EndsWith("." + FirmwareProgramFileExtension, StringComparison.OrdinalIgnoreCase))
                    ExtractArchiveEntry(zipEntry, firmwareDirectory);

                if (zipEntry.FullName.EndsWith("." + FirmwarePathFileExtension, StringComparison.OrdinalIgnoreCase))
                    ExtractArchiveEntry(zipEntry, firmwarePathDirectory);
            }
        }

        private static void ExtractArchiveEntry(ZipArchiveEntry entry, string pathToExtract)
        {
            // Folders inside the archive are dropped, so "a/b/x.prg" is written as "x.prg".
            // Same-named entries overwrite each other, because overwrite is true.
            var fileName = entry.FullName.Split('/').Last();
            entry.ExtractToFile(Path.Combine(pathToExtract, fileName), true);
        }

        private static void ClearTemporaryFilesFrom(string temporaryFilesPath)
        {
            // Unlike the extraction filters, this match is case-sensitive, so a file ending ".ZIP"
            // is not removed.
            var temporaryArchivesForRemove = Directory
                .GetFiles(temporaryFilesPath)
                .Where(file => file.EndsWith("." + ArchiveFileExtension))
                .Select(file => file);

            foreach (var filePath in temporaryArchivesForRemove)
                File.Delete(filePath);
        }

        /// <summary>
        /// Obtained once per downloader instance from FirmwarePackageRepositoryFactory.
        /// </summary>
        private IPackageRepository PackageRepository { get; } = FirmwarePackageRepositoryFactory.GetInstance();
    }
}
