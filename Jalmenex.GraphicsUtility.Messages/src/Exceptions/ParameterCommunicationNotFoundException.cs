/*
 * Graphics-utility exception for a missing parameter communication, with message text supplied by
 * the caller.
 */
namespace Jalmenex.GraphicsUtility.Messages.Exceptions
{
    public class ParameterCommunicationNotFoundException : GraphicsUtilityExceptionBase
    {
        public ParameterCommunicationNotFoundException(string message) : base(message)
        {

        }
    }
}
