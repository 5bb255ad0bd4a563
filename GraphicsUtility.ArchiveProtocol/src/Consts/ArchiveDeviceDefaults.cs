/*
 * Shared parsing constants: the cell separator, parameter and header limits, and the computer-time
 * cap.
 */
using System;

namespace GraphicsUtility.ArchiveProtocol.Consts;

public static class ArchiveDeviceDefaults
{
    public const char Separator = ';';

    public const int MaxParametersCount = 10;

    public const int MinHeadersCount = 2;

#nullable disable
    public const int MaxHeadersCount = 12;

    /// <summary>
    /// Parsed computer times above 23:00 are warned about and replaced with null.
    /// </summary>
    public static readonly TimeSpan MaxComputerTime = new(23, 0, 0);
}
