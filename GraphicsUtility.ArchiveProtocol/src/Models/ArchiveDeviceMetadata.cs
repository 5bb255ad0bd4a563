/*
 * Describes a parsed archive: its 1-based valid row range, where the parameter columns start and
 * how many there are, their names, whether archive time is usable, and the warnings.
 */
using System.Collections.Generic;

namespace GraphicsUtility.ArchiveProtocol.Models;

public struct ArchiveDeviceMetadata
{
    public required int FirstValidRow { get; init; }

    public required int LastValidRow { get; init; }

    public required int ParametersCount { get; init; }

    public required bool CanUseArchiveTime { get; init; }

    public required int ParametersStartIndex { get; init; }

    public required IReadOnlyCollection<string> ParameterNames { get; init; }

    public required IReadOnlyCollection<WarningModel> Warnings { get; init; }
}
