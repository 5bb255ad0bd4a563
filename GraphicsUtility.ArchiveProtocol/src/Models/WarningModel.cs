/*
 * Warning kinds raised while parsing. Because WarningModel is a struct, equal warnings collapse
 * into one HashSet entry.
 */
using System;

namespace GraphicsUtility.ArchiveProtocol.Models;

public enum WarningTypeEnum
{
    ComputerTimeFieldNotValid,
    MeasurementTimeFieldNotValid,
    ArchiveDeviceIsCut,
}

public struct WarningModel
{
    public required WarningTypeEnum Type { get; init; }

    public required bool RequiresNotification { get; init; }
}
