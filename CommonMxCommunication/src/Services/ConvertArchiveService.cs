/*
 * Converts every file whose name starts with "arch" in a source folder into a timestamped CSV in a
 * destination folder. ConvertArchive first builds an optional Device from the folder's first .prg
 * file. It then reads each archive's rows through the injected IArchiveParser in ParseArchiveFile,
 * groups the values by timestamp into an Archive, and writes the serialized bytes after a
 * free-space check. With a Device, hexadecimal parameter ids become "Group.Parameter" names and
 * converted values; without one, raw ids and raw text are kept. GetConvertibleFileNames reports
 * which files such a conversion would read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Configurer.CommonObjects.ArchiveClasses;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.DeviceInfoClasses;
using Configurer.CommonObjects.Exceptions;
using Configurer.CommonObjects.ProjectClasses;
using Configurer.CommonObjects.Services;
using CommonMxCommunication.Communications;
using CommonMxCommunication.Factories;
using CommonMxCommunication.Helpers;
using CommonMxCommunication.Interfaces;
using CommonMxCommunication.Interfaces.Auxiliary;
using Jalmenex.Common.Tools.Logging;

using Attribute = Configurer.CommonObjects.ConfigurationClasses.Attribute;
using Parameter = Configurer.CommonObjects.ConfigurationClasses.Parameter;


namespace CommonMxCommunication.Services;


public class ConvertArchiveService : IConvertArchiveService
{
    private readonly IArchiveParser _archiveParser;

    public ConvertArchiveService(IArchiveParser archiveParser)
    {
        _archiveParser = archiveParser;
    }

    /// <inheritdoc cref="IConvertArchiveService.ConvertArchive"/>
    public async Task ConvertArchive(
        string sourceFolder, 
        string destinationFolder,
        bool keepMetadata, 
        CancellationToken cancellationToken)
    {
        // The work runs on a pool thread. The device is loaded once, before any archive, and all
        // archives share it, so a broken .prg stops the run before any CSV is written. The token
        // is checked before each archive and each parsed row.
        await Task.Run(() =>
        {
            //Загружаем конфигурацию для реквизитов
            var device = LoadDeviceFromFolder(sourceFolder);

            //Перебираем архивы
            foreach (var archiveFileName in Directory.GetFiles(sourceFolder)
                .Where(p => Path.GetFileName(p).StartsWith("arch")))
            {
                cancellationToken.ThrowIfCancellationRequested();

                // Cancellation and disk-space errors pass through unchanged. Any other failure is
                // logged and rethrown as ArchiveFileProcessingException with just the file name,
                // which stops the remaining archives; CSVs already written stay on disk.
                try
                {
                    var archiveData = File.ReadAllBytes(archiveFileName);
                    // The archive's file name without extension is passed on as the Archive's
                    // source.
                    var archive = ParseArchiveFile(
                        archiveData, 
                        Path.GetFileNameWithoutExtension(archiveFileName), 
                        keepMetadata, 
                        device, 
                        cancellationToken);

                    var result = archive.SerializeArchive(keepMetadata);
                    // The output keeps the archive's base name and appends local time, so
                    // "arch01.bin" becomes "arch01_yyyy-MM-dd_HH-mm-ss.csv". WriteAllBytes
                    // replaces any existing file with that name.
                    string resultFile = Path.Combine(destinationFolder,
                        $"{Path.GetFileNameWithoutExtension(archiveFileName)}_{DateTime.Now:yyyy-MM-dd_HH-mm-ss}.csv");

                    // Проверяем доступное место перед записью
                    EnsureSufficientDiskSpace(destinationFolder, result.Length);
                    // Free space is compared with this CSV's exact byte count only, and is checked
                    // again before every write.
                    File.WriteAllBytes(resultFile, result);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (InsufficientDiskSpaceException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    JalmenexLogging.LogErrorException(typeof(ConvertArchiveService), nameof(ConvertArchive),
                        archiveFileName, ex);
                    throw new ArchiveFileProcessingException(Path.GetFileName(archiveFileName), ex);
                }
            }
        }, cancellationToken);
    }

    /// <inheritdoc cref="IConvertArchiveService.GetConvertibleFileNames"/>
    public IReadOnlyList<string> GetConvertibleFileNames(string sourceFolder)
    {
        // A null, empty or missing folder gives an empty list rather than an exception.
        if (string.IsNullOrEmpty(sourceFolder) || !Directory.Exists(sourceFolder))
        {
            return Array.Empty<string>();
        }

        var allFiles = Directory.GetFiles(sourceFolder);
        var names = allFiles
            .Where(p => Path.GetFileName(p).StartsWith("arch"))
            .Select(Path.GetFileName)
            .ToList();

        // Only the first .prg found is listed, with the extension matched case-insensitively;
        // LoadDeviceFromFolder picks its file by the same rule.
        var passwordFile = allFiles
            .Where(p => Path.GetExtension(p).Equals(".prg", StringComparison.OrdinalIgnoreCase))
            .Select(Path.GetFileName)
            .FirstOrDefault();

        // The list is empty unless the folder has at least one archive and a .prg. Otherwise
        // archive names come first and the .prg name last. ConvertArchive itself also runs without
        // a .prg.
        if (names.Count == 0 || passwordFile is null)
        {
            return Array.Empty<string>();
        }

        names.Add(passwordFile);
        return names;
    }

    /// <summary>
    /// The drive is taken from the root of the destination path, so free space is read for that
    /// whole volume.
    /// </summary>
    private static void EnsureSufficientDiskSpace(string destinationFolder, long requiredBytes)
    {
        var driveInfo = new DriveInfo(Path.GetPathRoot(destinationFolder)!);
        if (driveInfo.AvailableFreeSpace < requiredBytes)
        {
            throw new InsufficientDiskSpaceException(destinationFolder);
        }
    }

    /// <summary>
    /// Maps the raw status text of a row's fourth field to a quality label; any other status, such
    /// as "5", is written unchanged.
    /// </summary>
    private static readonly IReadOnlyDictionary<string, string> StatusToQuality = new Dictionary<string, string>
    {
        { "1", "GOOD" },
        { "0", "BAD" }
    };

    /// <summary>
    /// Загружает конфигурацию устройства из файла .prg на основе реквизитов.
    /// </summary>
    private static Device? LoadDeviceFromFolder(string sourceFolder)
    {
        // No .prg gives null, and archives are then converted with raw ids and raw values.
        var configurationFile = Directory.GetFiles(sourceFolder)
            .FirstOrDefault(p => Path.GetExtension(p).Equals(".prg", StringComparison.OrdinalIgnoreCase));

        if (configurationFile is null)
        {
            return null;
        }

        try
        {
            var additionalStatuses = new List<AdditionalStatus>();
            // The file bytes go through CryptoHelper.Encrypt before DeviceSerializer reads them.
            // The same additionalStatuses list is handed to the serializer, the option analyst and
            // the constructor. The configuration must be read, and options set on every node,
            // before ConstructDevice runs.
            var serializer = new DeviceSerializer(
                CryptoHelper.Encrypt(File.ReadAllBytes(configurationFile)), string.Empty, "4", additionalStatuses);
            var mxTreeDevice = serializer.ReadConfiguration();

            var treeOptionAnalyst = AnalystsFactory.GetTreeOptionAnalist("4");
            foreach (var node in mxTreeDevice.AllNodesFlatten)
            {
                treeOptionAnalyst.SetNodeOptions(node, additionalStatuses);
            }

            var constructor = new DeviceConstructor();
            // The device gets a PrgFileCommunicationStub, so it is good only for lookups; any read
            // or write through it throws NotSupportedException.
            return constructor.ConstructDevice(mxTreeDevice, new PrgFileCommunicationStub(), additionalStatuses);
        }
        catch (Exception ex)
        {
            // Any failure in loading is logged and rethrown with the .prg file name, which aborts
            // the whole conversion.
            JalmenexLogging.LogErrorException(typeof(ConvertArchiveService), nameof(LoadDeviceFromFolder),
                configurationFile, ex);
            throw new ArchiveFileProcessingException(Path.GetFileName(configurationFile), ex);
        }
    }

    /// <summary>
    /// Обрабатывает файл архива и возвращает архив.
    /// </summary>
    private Archive ParseArchiveFile(
        byte[] data, string source, bool keepMetadata, Device? device, CancellationToken cancellationToken)
    {
        // parameterNames gathers distinct names across all rows, and values groups the rows that
        // share a timestamp.
        var parameterNames = new HashSet<string>();
        var values = new Dictionary<DateTime, ICollection<ArchiveValue>>();
        using var stream = new MemoryStream(data);

        while (!_archiveParser.IsEndOfData(stream)) //Пока не достигнут конец файла
        {
            cancellationToken.ThrowIfCancellationRequested();

            var fields = _archiveParser.ReadFields(stream);
            // Null rows and rows with fewer than three fields are skipped silently. Field 0 must
            // be a DateTime, or the cast throws and the archive fails.
            if (fields?.Length >= 3)
            {
                var dateTime = (DateTime)fields[0];

                string name;
                string value;
                // Field 1 is parsed as hexadecimal, so "1A" gives id 26. With no device,
                // unparsable text or no matching communication, the name is built from the raw
                // text, e.g. "Param_0x1A".
                if (device is not null &&
                    int.TryParse(fields[1].ToString(), System.Globalization.NumberStyles.AllowHexSpecifier,
                        System.Globalization.CultureInfo.CurrentCulture, out int paramId))
                {
                    var communication = device.GetParameterCommunicationById(paramId) as ParameterCommunication;
                    if (communication is not null)
                    {
                        var param = device.GetParameterByCommunication(communication);
                        // A communication with no matching parameter still gets a converted value
                        // but keeps the raw-id name.
                        name = param is not null ? $"{param.Parent.Name}.{param.Name}" : $"Param_0x{fields[1]}";

                        try
                        {
                            // The hex text of field 2 is turned into bytes and reversed before
                            // conversion. If that step or the converter throws, the raw text is
                            // kept instead.
                            value = communication.Converter.Convert(
                                ArraysHelpers.StringToByteArray(fields[2].ToString())!.Reverse().ToArray()).ToString();
                        }
                        catch
                        {
                            value = fields[2].ToString();
                        }
                    }
                    else
                    {
                        name = $"Param_0x{fields[1]}";
                        value = fields[2].ToString();
                    }
                }
                else
                {
                    name = $"Param_0x{fields[1]}";
                    value = fields[2].ToString();
                }

                string quality;
                // Quality comes from field 3 only when metadata is kept and the field exists.
                // Otherwise every value is "GOOD", including rows whose status would map to "BAD".
                if (keepMetadata && fields.Length > 3)
                {
                    var rawStatus = fields[3].ToString();
                    quality = StatusToQuality.TryGetValue(rawStatus, out var mapped) ? mapped : rawStatus;
                }
                else
                {
                    quality = "GOOD";
                }

                var valueObj = new ArchiveValue(name, value, quality);
                parameterNames.Add(name);

                // Values for one timestamp accumulate in one list in file order; a repeated name
                // at the same timestamp is not merged.
                if (values.ContainsKey(dateTime))
                {
                    values[dateTime].Add(valueObj);
                }
                else
                {
                    values[dateTime] = new List<ArchiveValue> { valueObj };
                }
            }
        }

        // Archive receives the distinct names, the per-timestamp groups and the archive's base
        // file name.
        return new Archive(parameterNames.ToList(), values, source);
    }

    /// <summary>
    /// Эмуляция коммуникации MxDeviceCommunication.
    /// </summary>
    private sealed class PrgFileCommunicationStub : MxDeviceCommunication
    {
        /// <summary>
        /// Every I/O member below throws NotSupportedException and GetCommunicationSettings returns
        /// null, so code using this object must not touch a connection.
        /// </summary>
        public PrgFileCommunicationStub() : base(0, string.Empty) {}

        public override ICommunicationSettings GetCommunicationSettings() => null;

        public override Task<ReadWriteResult> WriteParameters(IEnumerable<Parameter> parameters) => throw new NotSupportedException();

        public override Task<Dictionary<Parameter, object>> ReadParametersValues(IEnumerable<Parameter> parameters) => throw new NotSupportedException();

        public override Task<ReadWriteResult> WriteAttributes(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parametersWithAttributes) => throw new NotSupportedException();

        public override Task<ReadWriteResult> UpdateAttributes(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parametersWithAttributes) => throw new NotSupportedException();

        public override Task<Dictionary<Attribute, object>> ReadAttributesValues(IEnumerable<Attribute> attributes, IEnumerable<Parameter> parametersWithAttributes) => throw new NotSupportedException();

        public override Task<Device> RereadDevice(string password, CancellationToken cancellationToken) => throw new NotSupportedException();

        public override Task<bool> Ping(CancellationToken cancellationToken) => throw new NotSupportedException();

        public override Task<ReadWriteResult> UpdateParameters(IEnumerable<Parameter> parameters) => throw new NotSupportedException();

        public override Task<Modbus.Device.ModbusMaster> GetModbusMaster() => throw new NotSupportedException();

        public override void ReleaseModbusMaster() => throw new NotSupportedException();

        protected override MxDeviceCommunication CopyBaseCommunication() => throw new NotSupportedException();

        public override Task LockConnection() => throw new NotSupportedException();

        public override void ReleaseConnection() => throw new NotSupportedException();

        public override Task WriteDataAsync(byte[] message) => throw new NotSupportedException();

        public override Task<byte[]> ReadDataAsync() => throw new NotSupportedException();

        public override Task<byte[]> ReadDataAsync(int count) => throw new NotSupportedException();
    }
}
