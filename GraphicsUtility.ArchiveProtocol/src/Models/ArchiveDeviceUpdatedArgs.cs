/*
 * Holds a single minimum date for an archive device update.
 */
using System;

namespace GraphicsUtility.ArchiveProtocol.Models;

public class ArchiveDeviceUpdatedArgs
{
    public DateTime MinDate { get; init; }
}
