/*
 * Raised when no parameter resolver handles a parameter; the constructor is internal and the
 * message is built from the parameter's Name.
 */
using Configurer.CommonObjects.ConfigurationClasses;

namespace Jalmenex.GraphicsUtility.Messages.Exceptions
{
    public class ParameterResolverNotFoundException : GraphicsUtilityExceptionBase
    {
        internal ParameterResolverNotFoundException(Parameter parameter) : base($"Parameter resolver not implemented for {parameter.Name}")
        {
        }
    }
}
