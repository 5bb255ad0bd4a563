/*
 * Parses the semicolon-separated data rows of an archive export into ArchiveDeviceValue records,
 * reading through a StreamReader that owns the supplied seekable stream. Every pass starts by
 * rewinding the stream and skipping the header line, so the validation scan and the value read can
 * run in either order on the same instance. The localizator gives the computer-time and
 * measurement-time column positions for each row. Parameter columns come from the caller's start
 * index and count. Recoverable problems become WarningModel entries in a HashSet, and fatal ones
 * surface as ArchiveDeviceReadException or ArchiveDeviceInvalidSizeException.
 */
using GraphicsUtility.ArchiveProtocol.Consts;
using GraphicsUtility.ArchiveProtocol.Exceptions;
using GraphicsUtility.ArchiveProtocol.Models;
using GraphicsUtility.Services.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace GraphicsUtility.ArchiveProtocol.Services;

public class ArchiveDeviceStreamParser : IDisposable
{
    private readonly StreamReader _reader;
    private readonly ArchiveDeviceLocalizator _archiveDeviceLocalizator;
    /// <summary>
    /// Minimum total of non-null parameter cells summed over all rows and all columns together, not
    /// per column.
    /// </summary>
    private const int MinValidParametersNumber = 2;
    private bool _disposed;

    public ArchiveDeviceStreamParser(Stream stream, ArchiveDeviceLocalizator archiveDeviceLocalizator)
    {
        // Reading Length needs a seekable stream, and the rewinds in ResetPosition rely on that as
        // well.
        if (stream.Length == 0)
        {
            throw new ArgumentException("stream is empty");
        }

        _archiveDeviceLocalizator = archiveDeviceLocalizator;
        _reader = new StreamReader(stream);
    }

    public async Task<IReadOnlyCollection<ArchiveDeviceValue>> GetDeviceValuesAsync(ArchiveDeviceMetadata deviceMetadata)
    {
        // Skipping FirstValidRow lines passes the header plus the rows before it: with
        // FirstValidRow 3 the header, row 1 and row 2 are skipped, and row 3 is read first.
        await SetReaderPositionToValuesRows(deviceMetadata.FirstValidRow);
        // Initial capacity comes from the metadata row range, with both ends inclusive.
        List<ArchiveDeviceValue> values = new(deviceMetadata.LastValidRow - deviceMetadata.FirstValidRow + 1);
        var warnings = new HashSet<WarningModel>();

        while (!_reader.EndOfStream)
        {
            var cells = (await _reader.ReadLineAsync()).Split(ArchiveDeviceDefaults.Separator, StringSplitOptions.None);

            var archiveDeviceValue = ParseArchiveDeviceValueModel(cells, deviceMetadata.ParametersStartIndex, deviceMetadata.ParametersCount, warnings);

            values.Add(archiveDeviceValue);
        }

        // Leaves the reader just past the header for the next pass.
        await SetReaderPositionToValuesRows();

        return values.AsReadOnly();
    }

    /// <summary>
    /// Walks all data rows to find where numbered rows begin and to count non-null cells per
    /// parameter column. Returns the first valid row, the row counter after the loop, and the
    /// warnings.
    /// </summary>
    private async Task<(int FirstValidRow, int LastValidRow, HashSet<WarningModel> Warnings)> ValidateValuesRowsAsync(int parametersStartIndex, int parametersCount)
    {
        await SetReaderPositionToValuesRows();

        var hasValidRows = false;
        // Both counters are 1-based and count data lines after the header, including cut lines.
        var firstValidRow = 1;
        var lastParsedRow = 1;
        // Maps each parameter column index to the number of rows that gave it a non-null value.
        var validParametersDictionary = Enumerable
            .Range(0, parametersCount)
            .ToDictionary(x => x, _ => 0);
        var warnings = new HashSet<WarningModel>();

        try
        {
            while (!_reader.EndOfStream)
            {
                var cells = (await _reader.ReadLineAsync()).Split(ArchiveDeviceDefaults.Separator, StringSplitOptions.None);
                // A non-integer first cell is tolerated only before the first numbered row. After
                // that point the row reaches ParseArchiveDeviceValueModel, which throws
                // NumberCellArgumentException.
                var isFirstCellAtWrongRow = !int.TryParse(cells[0], out _) && !hasValidRows;

                if (isFirstCellAtWrongRow)
                {
                    warnings.Add(new WarningModel
                    {
                        Type = WarningTypeEnum.ArchiveDeviceIsCut,
                        RequiresNotification = false,
                    });

                    // Cut lines still advance the counter, so after two of them the next row must
                    // be numbered 3.
                    lastParsedRow++;
                    continue;
                }

                var archiveDeviceValue = ParseArchiveDeviceValueModel(cells, parametersStartIndex, parametersCount, warnings);

                // Each row's number must equal its position among data lines. A gap or a repeat
                // stops the scan and reports the range seen so far.
                if (archiveDeviceValue.Number != lastParsedRow)
                {
                    throw new ArchiveDeviceReadException("Row number has bad numeration", firstValidRow, lastParsedRow)
                    {
                        Warnings = warnings,
                    };
                }

                for (var i = 0; i < archiveDeviceValue.ParametersValues.Count; i++)
                {
                    var value = archiveDeviceValue.ParametersValues.ElementAt(i);

                    if (value == null)
                    {
                        continue;
                    }

                    validParametersDictionary[i]++;
                }

                if (!hasValidRows)
                {
                    firstValidRow = lastParsedRow;
                    hasValidRows = true;
                }

                lastParsedRow++;
            }
        }
        catch (ArchiveDeviceReadException ex)
        {
            ex.LogException(nameof(ArchiveDeviceStreamParser), nameof(ValidateValuesRowsAsync));

            // The size check runs before rethrowing, so too few parameter values replace the read
            // error with ArchiveDeviceInvalidSizeException.
            CheckValidParametersDictionary(validParametersDictionary);

            throw;
        }
        catch (NumberCellArgumentException ex)
        {
            ex.LogException(nameof(ArchiveDeviceStreamParser), nameof(ValidateValuesRowsAsync));

            CheckValidParametersDictionary(validParametersDictionary);

            // Converted so that callers get one exception type that carries the row range and the
            // warnings.
            throw new ArchiveDeviceReadException(ex.Message, firstValidRow, lastParsedRow)
            {
                Warnings = warnings,
            };
        }
        catch (Exception ex)
        {
            ex.LogException(nameof(ArchiveDeviceStreamParser), nameof(ValidateValuesRowsAsync));

            CheckValidParametersDictionary(validParametersDictionary);

            throw;
        }
        finally
        {
            // Runs on success and on failure alike, so the stream is always left just past the
            // header.
            await SetReaderPositionToValuesRows();
        }

        CheckValidParametersDictionary(validParametersDictionary);

        return (firstValidRow, lastParsedRow, warnings);
    }

    /// <summary>
    /// Example: two columns with counts 1 and 0 sum to 1, which is below 2, so the archive is
    /// rejected.
    /// </summary>
    private static void CheckValidParametersDictionary(Dictionary<int, int> validParametersDictionary)
    {
        if (validParametersDictionary.Sum(x => x.Value) < MinValidParametersNumber)
        {
            throw new ArchiveDeviceInvalidSizeException();
        }
    }

    /// <summary>
    /// Builds one row record. Only a bad row-number cell throws; bad time cells and bad parameter
    /// cells become null, with a warning or a log entry.
    /// </summary>
    private ArchiveDeviceValue ParseArchiveDeviceValueModel(string[] cells, int parametersStartIndex, int parametersCount, HashSet<WarningModel> warnings)
    {
        if (!int.TryParse(cells[0], out var number))
        {
            throw new NumberCellArgumentException($"Error on parsing value : {cells[0]}");
        }

        TimeSpan? computerTime = null;
        TimeSpan? measurementTime = null;
        // Position -1 means the column was not found in the headers. Every row then adds the same
        // warning, and the HashSet keeps it once.
        var computerTimePosition = _archiveDeviceLocalizator.GetComputerTimePosition();

        if (computerTimePosition == -1)
        {
            warnings.Add(new WarningModel
            {
                Type = WarningTypeEnum.ComputerTimeFieldNotValid,
                RequiresNotification = true,
            });
        }
        else
        {
            computerTime = computerTimePosition < cells.Length ? ParseTime(cells[computerTimePosition]) : null;
            var isParsed = computerTime.HasValue;
            // Example: 23:30:00 parses but exceeds MaxComputerTime of 23:00, so it is logged,
            // warned about and stored as null. Unparsable text is already null from ParseTime.
            var isValid = isParsed && computerTime <= ArchiveDeviceDefaults.MaxComputerTime;

            if (!isParsed || !isValid)
            {
                warnings.Add(new WarningModel
                {
                    Type = WarningTypeEnum.ComputerTimeFieldNotValid,
                    RequiresNotification = true,
                });

                if (isParsed && !isValid)
                {
                    LogInvalidFieldError(nameof(ParseArchiveDeviceValueModel), computerTime.ToString());
                    computerTime = null;
                }
            }
        }

        var measurementTimePosition = _archiveDeviceLocalizator.GetMeasurementTimePosition();

        // A missing measurement-time column adds no warning. Only an unparsable cell warns, and
        // that warning needs no notification.
        if (measurementTimePosition != -1)
        {
            measurementTime = measurementTimePosition < cells.Length ? ParseTime(cells[measurementTimePosition]) : null;

            if (!measurementTime.HasValue)
            {
                warnings.Add(new WarningModel
                {
                    Type = WarningTypeEnum.MeasurementTimeFieldNotValid,
                    RequiresNotification = false,
                });
            }
        }

        var parameters = new List<float?>(parametersCount);

        for (var i = 0; i < parametersCount; i++)
        {
            var parameterIndex = parametersStartIndex + i;

            // Short rows yield null for columns past their end: start index 3 and count 2 on a
            // four-cell row give cells[3] and null.
            if (parameterIndex > cells.Length - 1)
            {
                parameters.Add(null);
            }
            else
            {
                var value = cells[parameterIndex];

                // float.TryParse follows the current culture's number format. Empty or unparsable
                // cells become null.
                if (string.IsNullOrEmpty(value) || !float.TryParse(value, out var parsed))
                {
                    parameters.Add(null);
                }
                else
                {
                    parameters.Add(parsed);
                }
            }
        }

        return new ArchiveDeviceValue
        {
            Number = number,
            ComputerTime = computerTime,
            MeasurementTime = measurementTime,
            ParametersValues = parameters,
        };
    }

    /// <summary>
    /// The default of 1 skips only the header line.
    /// </summary>
    private Task SetReaderPositionToValuesRows(int firstValidRow = 1)
    {
        return ResetPosition(firstValidRow);
    }

    private async Task ResetPosition(int skipLinesCount = 0)
    {
        // StreamReader reads ahead into its buffer, so the buffer must be dropped, or the next
        // read would return stale text from the old position.
        _reader.DiscardBufferedData();
        _reader.BaseStream.Position = 0;

        for (var i = 0; i < skipLinesCount; i++)
        {
            await _reader.ReadLineAsync();
        }
    }

    private TimeSpan? ParseTime(string value)
    {
        // TimeSpan.TryParse follows the current culture. Failures are logged and yield null.
        var isParsed = TimeSpan.TryParse(value, out var time);

        if (!isParsed)
        {
            LogInvalidFieldError(nameof(ParseTime), value);
        }

        return isParsed ? time : null;
    }

    private void LogInvalidFieldError(string methodName, string value)
    {
        // Leaves the value out of the message when it is null or empty.
        var message = string.IsNullOrEmpty(value) ? "Error on parsing value" : $"Error on parsing value: {value}";

        LogExtensions.LogError(nameof(ArchiveDeviceStreamParser), methodName, message);
    }

    public void Dispose()
    {
        // Repeated calls do nothing. Disposing the reader also disposes the stream passed to the
        // constructor.
        if (_disposed)
        {
            return;
        }

        _disposed = true;
        _reader.Dispose();
        GC.SuppressFinalize(this);
    }
}
