/*
 * Checks Parameter's validation on assignment. Each data row sets one value, with optional minimum
 * and maximum attributes of the same type, and expects the value kept, the change mark set, and
 * the error flag and error text to agree.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ValueTypes;
using Xunit;
using Attribute = Configurer.CommonObjects.ConfigurationClasses.Attribute;
using Enum = Configurer.CommonObjects.ValueTypes.Enum;

namespace Jalmenex.ConfigurationMaster.Tests;

public class ParameterTests
{
    /// <summary>
    /// Rows give type, value, minimum, maximum and whether an error is expected; null leaves that
    /// limit out. Signed 5 is expected to fail with no limits at all, Unsigned 7 fails against a
    /// minimum of 10, and the enum fails because its selected value 2 is not among its possible
    /// values.
    /// </summary>
    public static TheoryData<ElementType, object, object, object, bool> Values => new()
    {
        { ElementType.Float, 50f, 0f, 100f, false },
        { ElementType.Float, -1f, 0f, 100f, true },
        { ElementType.Float, 101f, 0f, 100f, true },
        { ElementType.Signed, 5, null, null, true },
        { ElementType.Unsigned, 7UL, 10UL, null, true },
        { ElementType.Enum, new EnumValue(new List<Enum> { new(1, "Off") }, new Enum(2, "On"), 8), null, null, true },
        { ElementType.String, "text", null, null, false },
    };

    /// <summary>
    /// A value is checked against its type and against the minimum and maximum attributes of the
    /// same type; an invalid value is kept, marked and described.
    /// </summary>
    [Theory]
    [MemberData(nameof(Values))]
    public void Setting_a_value_checks_type_and_limits(ElementType type, object value, object min, object max, bool isError)
    {
        var parameter = new Parameter("Set point", type, null, new TestParameterCommunication(1));
        if (min != null)
        {
            parameter.Attributes.Add(new Attribute(parameter, "Минимальное значение", type, min));
        }

        if (max != null)
        {
            parameter.Attributes.Add(new Attribute(parameter, "Максимальное значение", type, max));
        }

        parameter.Value = value;

        Assert.Equal(value, parameter.Value);
        Assert.True(parameter.IsChanged);
        Assert.Equal(isError, parameter.IsValueError);
        Assert.Equal(isError, parameter.ErrorText.Length > 0);
    }
}
