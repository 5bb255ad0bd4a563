/*
 * Keeps a dictionary of accepted header texts per key, together with the current headers, and
 * finds the computer-time and measurement-time columns among those headers.
 */
using System.Collections.Generic;

namespace GraphicsUtility.ArchiveProtocol.Models;

public partial class ArchiveDeviceLocalizator
{
    private readonly string _numberKey;
    private readonly string _computerTimeKey;
    private readonly string _measurementTimeKey;
    /// <summary>
    /// Each key maps to the accepted header texts for one column. The string properties throw
    /// KeyNotFoundException if their key is absent.
    /// </summary>
    private readonly Dictionary<string, IEnumerable<string>> _dictionary;
    private string[] _headers;

    public ArchiveDeviceLocalizator(string numberKey, string computerTimeKey, string measurementTimeKey, Dictionary<string, IEnumerable<string>> dictionary)
    {
        _numberKey = numberKey;
        _computerTimeKey = computerTimeKey;
        _measurementTimeKey = measurementTimeKey;
        _dictionary = dictionary;
    }

    public IEnumerable<string> NumberStrings => _dictionary[_numberKey];

    public IEnumerable<string> ComputerTimeStrings => _dictionary[_computerTimeKey];

    public IEnumerable<string> MeasurementTimeStrings => _dictionary[_measurementTimeKey];

    public void SetHeaders(string[] headers)
    {
        _headers = headers;
    }

    /// <summary>
    /// Without an argument, the headers last passed to SetHeaders are used. The parser calls this
    /// form for every row and treats -1 as a column that was not found.
    /// </summary>
    public int GetComputerTimePosition(string[]? headers = null)
    {
        if (headers == null)
        {
            headers = _headers;
        }

        return GetKeyPosition(ComputerTimeStrings, headers);
    }

    public int GetMeasurementTimePosition(string[]? headers = null)
    {
        if (headers == null)
        {
            headers = _headers;
        }

        return GetKeyPosition(MeasurementTimeStrings, headers);
    }
}
