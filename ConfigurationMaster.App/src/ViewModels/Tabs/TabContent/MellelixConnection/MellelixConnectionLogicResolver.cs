/*
 * Picks which connection logic to build for a configuration by reading a single "*_ver.json"
 * version map from the configuration file's grandparent directory. The file's own directory is the
 * selected master. Map entries are resolved against the map directory and compared with it
 * case-insensitively, and the last segment of the matching path gives the version. Missing
 * directories or a missing map fall back to Legacy. A second map, an empty map, an undeclared
 * master, conflicting entries or an unknown version throw InvalidOperationException.
 */
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using ConfigurationMaster.Model;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;

internal static class MellelixConnectionLogicResolver
{
    /// <summary>
    /// Lets the map have trailing commas and comments, and match "versions" and "path" in any
    /// letter case.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOptions = new()
    {
        AllowTrailingCommas = true,
        PropertyNameCaseInsensitive = true,
        ReadCommentHandling = JsonCommentHandling.Skip
    };

    internal static IMellelixConnectionLogic Create(
        WizardRoot wizardRoot,
        string configurationFilePath)
    {
        return ResolveFunctionVersion(configurationFilePath) switch
        {
            MellelixConnectionFunctionVersion.Legacy => new MellelixConnectionLogic(wizardRoot),
            MellelixConnectionFunctionVersion.Version130 => new MellelixConnectionLogic130(wizardRoot),
            _ => throw new InvalidOperationException(
                "Unsupported MELLELIX360 connection function version.")
        };
    }

    internal static MellelixConnectionFunctionVersion ResolveFunctionVersion(
        string configurationFilePath)
    {
        var configurationFile = new FileInfo(configurationFilePath);
        var versionedMasterDirectory = configurationFile.Directory;
        var versionMapDirectory = versionedMasterDirectory?.Parent;

        // A configuration file at or just below a filesystem root has no room for a map directory,
        // so it is treated as Legacy.
        if (versionedMasterDirectory == null || versionMapDirectory == null)
            return MellelixConnectionFunctionVersion.Legacy;

        var versionMapFiles = versionMapDirectory.GetFiles(
            "*_ver.json",
            SearchOption.TopDirectoryOnly);

        // With no map present, the configuration is treated as Legacy rather than rejected.
        if (versionMapFiles.Length == 0)
            return MellelixConnectionFunctionVersion.Legacy;

        if (versionMapFiles.Length > 1)
        {
            throw new InvalidOperationException(
                "More than one version map was found for MELLELIX360 in '" +
                versionMapDirectory.FullName + "'.");
        }

        var versionMap = JsonSerializer.Deserialize<MellelixVersionMap>(
            File.ReadAllText(versionMapFiles[0].FullName),
            JsonOptions);

        // Deserialize gives null for a JSON "null" document, and an explicit "versions": null
        // overrides the empty-list default, so both cases land here.
        if (versionMap?.Versions == null)
        {
            throw new InvalidOperationException(
                "MELLELIX360 version map '" + versionMapFiles[0].FullName +
                "' is empty.");
        }

        // Trailing separators are trimmed on both sides so that ".../1.3.2/" and ".../1.3.2"
        // compare equal.
        var selectedVersionPath = Path.GetFullPath(versionedMasterDirectory.FullName)
            .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

        // Example: map in /m, configuration at /m/1.3.2/cfg.json, so the selected path is
        // /m/1.3.2; an entry path of "1.3.2" or "./1.3.2/" resolves to it and matches, and blank
        // paths are skipped.
        var mappedEntries = versionMap.Versions
            .Where(entry => !string.IsNullOrWhiteSpace(entry.Path))
            .Where(entry =>
                string.Equals(
                    Path.GetFullPath(
                        Path.Combine(versionMapDirectory.FullName, entry.Path!))
                        .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar),
                    selectedVersionPath,
                    StringComparison.OrdinalIgnoreCase))
            .ToList();

        if (mappedEntries.Count == 0)
        {
            throw new InvalidOperationException(
                "Selected MELLELIX360 master '" + selectedVersionPath +
                "' is not declared in '" + versionMapFiles[0].FullName + "'.");
        }

        // The version is the directory name of each matched path, e.g. "1.3.2", compared without
        // regard to case.
        var versions = mappedEntries
            .Select(entry => Path.GetFileName(Path.TrimEndingDirectorySeparator(
                Path.GetFullPath(Path.Combine(
                    versionMapDirectory.FullName,
                    entry.Path!)))))
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .ToArray();

        if (versions.Length != 1)
        {
            throw new InvalidOperationException(
                "Conflicting MELLELIX360 master paths are declared for '" +
                selectedVersionPath + "'.");
        }

        // An ordinal, case-sensitive match: "1.1.8" gives Legacy, "1.3.2" gives Version130, and
        // any other name, such as "1.3.3", throws.
        return versions[0] switch
        {
            "1.1.8" => MellelixConnectionFunctionVersion.Legacy,
            "1.3.2" => MellelixConnectionFunctionVersion.Version130,
            _ => throw new InvalidOperationException(
                "MELLELIX360 master version '" + versions[0] +
                "' is not supported.")
        };
    }

    private sealed class MellelixVersionMap
    {
        [JsonPropertyName("versions")]
        public List<MellelixVersionEntry> Versions { get; init; } = [];
    }

    private sealed class MellelixVersionEntry
    {
        public string? Path { get; init; }
    }
}
