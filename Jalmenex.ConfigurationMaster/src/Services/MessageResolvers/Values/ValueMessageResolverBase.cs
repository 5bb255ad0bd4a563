/*
 * Holds the element type a value resolver serves, fixed at construction, so that the matching
 * resolver can be chosen from a list by element type.
 */
using Configurer.CommonObjects.ConfigurationClasses;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values
{
    internal abstract class ValueMessageResolverBase
    {
        private readonly ElementType _type;

        protected ValueMessageResolverBase(ElementType elementType)
        {
            _type = elementType;
        }

        public bool IsForElementType(ElementType elementType)
        {
            return elementType.Equals(_type);
        }
    }
}
