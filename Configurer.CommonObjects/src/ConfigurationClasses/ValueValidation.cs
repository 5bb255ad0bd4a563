/*
 * Checks a value and returns the text of the first failure, or null when the value passes. The
 * value must be non-null and an instance of the type its element type maps to. A selected enum
 * value must be one of its possible values. A comparable value must lie within the minimum and
 * maximum attributes. Parameter and Attribute run this check when they are built and on every set
 * of Value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Configurer.CommonObjects.ValueTypes;

namespace Configurer.CommonObjects.ConfigurationClasses
{
    /// <summary>
    /// Checks a value against its element type and against the minimum and maximum attributes.
    /// </summary>
    internal static class ValueValidation
    {
        internal const string MinValueAttributeName = "Минимальное значение";
        internal const string MaxValueAttributeName = "Максимальное значение";

        /// <summary>
        /// Returns the error text, or null when the value is valid.
        /// </summary>
        internal static string GetError(ElementType type, object value, IEnumerable<Attribute> attributes)
        {
            var expectedType = GetValueType(type);
            // A Time element accepts a TimeSpan as well as a DateTime. Types with no mapping, such
            // as UPowerTime, skip the type check, but null still fails.
            if (value == null || (expectedType != null && !expectedType.IsInstanceOfType(value) && !(type == ElementType.Time && value is TimeSpan)))
            {
                return $"Value '{value}' is not of type {type}";
            }

            if (value is EnumValue enumValue && (enumValue.SelectedValue == null || !enumValue.ElementPossibleValues.Contains(enumValue.SelectedValue)))
            {
                return $"Value '{enumValue.SelectedValue?.Value}' is not one of the possible values";
            }

            // Limits apply only to comparable values and only when attributes are passed. For
            // example, a long 5 with a minimum attribute holding long 10 fails, while a minimum
            // holding int 10 is ignored because its type differs.
            if (value is IComparable comparable && attributes != null)
            {
                var min = FindLimit(attributes, MinValueAttributeName, value);
                if (min != null && comparable.CompareTo(min) < 0)
                {
                    return $"Value {value} is less than the minimum {min}";
                }

                var max = FindLimit(attributes, MaxValueAttributeName, value);
                if (max != null && comparable.CompareTo(max) > 0)
                {
                    return $"Value {value} is greater than the maximum {max}";
                }
            }

            return null;
        }

        private static Type GetValueType(ElementType type) => type switch
        {
            ElementType.Float => typeof(float),
            ElementType.FixPoint => typeof(FixPoint),
            ElementType.Unsigned => typeof(ulong),
            ElementType.Signed => typeof(long),
            ElementType.Enum => typeof(EnumValue),
            ElementType.DateTime or ElementType.Date or ElementType.Time => typeof(DateTime),
            ElementType.String => typeof(string),
            ElementType.Stream => typeof(byte[]),
            ElementType.IpAddress => typeof(IPAddress),
            ElementType.Bool => typeof(bool),
            _ => null
        };

        /// <summary>
        /// A limit counts only when the attribute holds a value of the same type as the checked one.
        /// </summary>
        private static object FindLimit(IEnumerable<Attribute> attributes, string name, object value)
        {
            // The name match ignores case and spaces around the attribute name. The first
            // attribute matching both the name and the value's exact type wins.
            return attributes.FirstOrDefault(a => string.Equals(a.Name?.Trim(), name, StringComparison.OrdinalIgnoreCase)
                                                  && a.Value?.GetType() == value.GetType())?.Value;
        }
    }
}
