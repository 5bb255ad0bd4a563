/*
 * Sealed exception for an invalid archive device that carries only a message.
 */
namespace GraphicsUtility.ArchiveProtocol.Exceptions;

public sealed class InvalidArchiveDeviceException : System.Exception
{
    public InvalidArchiveDeviceException(string message) : base(message)
    {
    }
}
