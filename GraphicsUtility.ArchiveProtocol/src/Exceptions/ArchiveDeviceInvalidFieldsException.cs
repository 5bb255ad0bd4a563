/*
 * Exception for a CSV file whose fields are missing or invalid. It always carries the same fixed
 * message.
 */
using GraphicsUtility.ArchiveProtocol.Models;
using GraphicsUtility.Models.Exceptions;

namespace GraphicsUtility.ArchiveProtocol.Exceptions;

public class ArchiveDeviceInvalidFieldsException : GraphicsUtilityExceptionBase
{
    public ArchiveDeviceInvalidFieldsException() : base("The .csv file is missing required fields or contains invalid fields.") { }
}
