/*
 * Reports a failed archive read, with the row range reached before the failure. The parser fills
 * Warnings with the warnings collected so far.
 */
using GraphicsUtility.ArchiveProtocol.Models;
using GraphicsUtility.Models.Exceptions;
using System.Collections.Generic;

namespace GraphicsUtility.ArchiveProtocol.Exceptions;

public class ArchiveDeviceReadException(string message, int firstParsedRow, int lastParsedRow) : GraphicsUtilityExceptionBase(message)
{
    public int FirstParsedRow { get; } = firstParsedRow;

    public int LastParsedRow { get; } = lastParsedRow;

    public IReadOnlyCollection<WarningModel> Warnings { get; init; }
}
