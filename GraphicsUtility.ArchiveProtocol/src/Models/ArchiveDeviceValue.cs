/*
 * One parsed row: its number, optional computer and measurement times, and one nullable value per
 * parameter column.
 */
using System;
using System.Collections.Generic;

namespace GraphicsUtility.ArchiveProtocol.Models;

public readonly record struct ArchiveDeviceValue
{
    public required int Number { get; init; }

    public TimeSpan? ComputerTime { get; init; }

    public TimeSpan? MeasurementTime { get; init; }

    public required IReadOnlyCollection<float?> ParametersValues { get; init; }
}
