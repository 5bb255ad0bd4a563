using System;
using System.IO;
using NuGet;

namespace Configurer.CommonObjects.Firmware
{
    /// <summary>
    /// Outcome of loading one firmware package.
    /// </summary>
    public enum DownloadResult
    {
        Success,
        NoInternetConnection,
        Fail
    }

    /// <summary>
    /// The one package source of the firmware packages: the folder or feed in the environment
    /// variable "Jalmenex_FirmwarePackageSource", else the folder FirmwarePackages under the program
    /// data path.
    /// </summary>
    public static class FirmwarePackageRepositoryFactory
    {
        private static readonly Lazy<IPackageRepository> Instance = new Lazy<IPackageRepository>(() =>
        {
            var source = Environment.GetEnvironmentVariable("Jalmenex_FirmwarePackageSource");
            if (string.IsNullOrEmpty(source))
            {
                source = Path.Combine(Jalmenex.Configuration.Default.ProgramDataPath, "FirmwarePackages");
            }

            return PackageRepositoryFactory.Default.CreateRepository(source);
        });

        public static IPackageRepository GetInstance() => Instance.Value;
    }
}
