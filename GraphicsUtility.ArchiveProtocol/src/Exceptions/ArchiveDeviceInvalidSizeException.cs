/*
 * Thrown when fewer than two parameter values parse across the archive.
 */
using GraphicsUtility.ArchiveProtocol.Models;
using System;

namespace GraphicsUtility.ArchiveProtocol.Exceptions;

public class ArchiveDeviceInvalidSizeException : Exception
{
}
