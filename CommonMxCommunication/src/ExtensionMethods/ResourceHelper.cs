/*
 * Reads a public static string property by name from a given type, such as a resource class,
 * through reflection.
 */
using System;
using System.Reflection;

namespace CommonMxCommunication.ExtensionMethods
{
    public class ResourceHelper
    {
        public static string GetResourceLookup(Type resourceType, string resourceName)
        {
            // Returns null when either argument is null instead of throwing.
            if (resourceType != null && resourceName != null)
            {
                PropertyInfo property = resourceType.GetProperty(resourceName,
                    BindingFlags.Static | BindingFlags.Public);
                if (property == null)
                    throw new InvalidOperationException("Resource Type Does Not Have Property");
                if (property.PropertyType != typeof(string))
                    throw new InvalidOperationException("Resource Property is Not String Type");
                // The property is static, so no instance is passed; a name that matches only a
                // non-public or instance property counts as missing and throws above.
                return (string) property.GetValue(null, null);
            }

            return null;
        }
    }
}
