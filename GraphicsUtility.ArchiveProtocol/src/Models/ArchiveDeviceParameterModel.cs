/*
 * Archive parameter carrying an index, built with ElementType.Bool and its name passed twice.
 */
using GraphicsUtility.Models.Parameters;
using System;

namespace GraphicsUtility.ArchiveProtocol.Models;

public class ArchiveDeviceParameterModel(Guid id, string name, int index) : ParameterModel(id, name, ElementType.Bool, name)
{
    public int Index { get; } = index;
}
