/*
 * Common root of this library's exceptions; the protected constructor lets only subclasses create
 * instances.
 */
using System;

namespace Jalmenex.GraphicsUtility.Messages.Exceptions
{
    
    public class GraphicsUtilityExceptionBase : Exception
    {
        protected GraphicsUtilityExceptionBase(string message) :
            base(message)
        {
        }
    }
}
