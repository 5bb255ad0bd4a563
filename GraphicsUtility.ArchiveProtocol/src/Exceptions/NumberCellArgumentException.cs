/*
 * Thrown when a row's first cell is not an integer row number.
 */
using System;

namespace GraphicsUtility.ArchiveProtocol.Exceptions;

public class NumberCellArgumentException : ArgumentException
{
    public NumberCellArgumentException(string message) : base(message)
    {
    }
}
