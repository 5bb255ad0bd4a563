/*
 * Graphics-utility exception that takes its whole message text straight from the caller.
 */
namespace Jalmenex.GraphicsUtility.Messages.Exceptions
{
    public class DeviceCommunicationSettingsNotDefinedException : GraphicsUtilityExceptionBase
    {
        public DeviceCommunicationSettingsNotDefinedException(string message) : base(message)
        {

        }
    }
}
