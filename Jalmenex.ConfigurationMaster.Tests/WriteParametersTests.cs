/*
 * Sends WriteParameters requests through the same path the app uses. A JSON message is parsed by
 * the in-message resolver, ParameterService applies each value with its value writer, and, because
 * WriteToDevice is true, the changed parameters go through a DeviceAccessor to a test
 * communication whose DeviceValues are keyed by communication id 7. The outgoing direction is also
 * checked by serializing a parameter message and reading back its element type number, uid and
 * typed value. CreateAccessor must run before Write, because the message takes its DeviceId from
 * the accessor.
 */
using System.Text.Json.Nodes;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ProjectClasses;
using Configurer.CommonObjects.ValueTypes;
using Jalmenex.ConfigurationMaster.Extensions.Json;
using Jalmenex.ConfigurationMaster.Messages.WriteParameters;
using Jalmenex.ConfigurationMaster.Services;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.In;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out;
using Jalmenex.ConfigurationMaster.Services.MessageResolvers.Values;
using Xunit;
using Attribute = Configurer.CommonObjects.ConfigurationClasses.Attribute;
using Enum = Configurer.CommonObjects.ValueTypes.Enum;

namespace Jalmenex.ConfigurationMaster.Tests;

/// <summary>
/// A WriteParameters message as the app sends it is parsed, applied through the value writers and
/// written to the device.
/// </summary>
public class WriteParametersTests
{
    private static readonly List<Enum> OnOff = new() { new(1, "Off"), new(2, "On") };

    /// <summary>
    /// xUnit builds a new class instance for each test, so every test gets its own communication
    /// and device values.
    /// </summary>
    private readonly TestDeviceCommunication _communication = new();

    /// <summary>
    /// Each row gives the parameter type, its starting value, the app's element type number, the
    /// ParameterValueMessage JSON and the value the device should then hold; the enum row sends
    /// TypedValue 2, which selects the OnOff entry numbered 2.
    /// </summary>
    public static TheoryData<ElementType, object, int, string, object> Values => new()
    {
        { ElementType.Float, 1f, 0, "{\"TypedValue\":2.5}", 2.5f },
        { ElementType.Signed, 1L, 3, "{\"TypedValue\":-3}", -3L },
        { ElementType.Unsigned, 1UL, 2, "{\"TypedValue\":9}", 9UL },
        { ElementType.String, "old", 8, "{\"TypedValue\":\"new\"}", "new" },
        { ElementType.DateTime, new DateTime(2020, 1, 1), 5, "{\"TypedValue\":\"2025-01-02T03:04:05\"}", new DateTime(2025, 1, 2, 3, 4, 5) },
        { ElementType.Enum, new EnumValue(OnOff, OnOff[0], 8), 4, "{\"PossibleValues\":{\"1\":\"Off\",\"2\":\"On\"},\"TypedValue\":2}", new EnumValue(OnOff, OnOff[1], 8) },
    };

    [Theory]
    [MemberData(nameof(Values))]
    public async Task Each_value_type_reaches_the_device(ElementType type, object oldValue, int wireType, string valueJson, object expected)
    {
        var parameter = new Parameter("P", type, oldValue, new TestParameterCommunication(7));
        var accessor = CreateAccessor(parameter);

        var result = await Write(accessor, parameter, wireType, valueJson);

        Assert.False(result.IsError, result.ErrorMessage);
        Assert.Equal(expected, _communication.DeviceValues[7]);
        // After a successful device write the parameter must not be left marked as changed.
        Assert.False(parameter.IsChanged);
    }

    /// <summary>
    /// Uses the same type-to-number pairs as Values, with the JSON expected under
    /// ParameterValueMessage.TypedValue; the enum goes out as its number, 2 for On.
    /// </summary>
    public static TheoryData<ElementType, object, int, string> OutValues => new()
    {
        { ElementType.Float, 1.5f, 0, "1.5" },
        { ElementType.Signed, -3L, 3, "-3" },
        { ElementType.Unsigned, 9UL, 2, "9" },
        { ElementType.String, "abc", 8, "\"abc\"" },
        { ElementType.DateTime, new DateTime(2025, 1, 2, 3, 4, 5), 5, "\"2025-01-02T03:04:05\"" },
        { ElementType.Enum, new EnumValue(OnOff, OnOff[1], 8), 4, "2" },
    };

    /// <summary>
    /// Parameters go to the app with the app's element type numbers and their typed value.
    /// </summary>
    [Theory]
    [MemberData(nameof(OutValues))]
    public void Each_value_type_goes_out_with_the_app_type_number(ElementType type, object value, int wireType, string typedValueJson)
    {
        var parameter = new Parameter("P", type, value, new TestParameterCommunication(7));
        var resolvers = new List<IValueMessageResolver>
        {
            new UlongValueMessageResolver(), new LongValueMessageResolver(), new EnumValueMessageResolver(),
            new FloatValueMessageResolver(), new DateTimeValueMessageResolver(), new StringValueMessageResolver()
        };

        var json = new ParameterService().GetParameterMessage(parameter).SerializeParameterMessageDto(resolvers);

        Assert.Equal(wireType, json["ElementType"]!.GetValue<int>());
        // The uid is the communication id 7, not the parameter's Guid Id.
        Assert.Equal("7", json["Uid"]!.GetValue<string>());
        Assert.Equal(typedValueJson, json["ParameterValueMessage"]!["TypedValue"]!.ToJsonString());
    }

    [Fact]
    public async Task A_value_out_of_limits_is_not_written_and_its_error_text_is_sent_back()
    {
        var parameter = new Parameter("P", ElementType.Float, 1f, new TestParameterCommunication(7));
        // With a limit attribute of 10, writing 20 fails in the value writer, so the service
        // returns before the device branch and Written stays empty.
        parameter.Attributes.Add(new Attribute(parameter, "Максимальное значение", ElementType.Float, 10f));
        var accessor = CreateAccessor(parameter);

        var result = await Write(accessor, parameter, 0, "{\"TypedValue\":20}");

        Assert.True(result.IsError);
        Assert.Empty(_communication.Written);
        // The result is serialized as the app would receive it, and its first write result must
        // carry the parameter's error text.
        var item = JsonNode.Parse(new WriteParametersResultMessageResolver().GetMessageContent(result))!["WriteValueResults"]![0]!;
        Assert.Equal(parameter.ErrorText, item["ErrorText"]!.GetValue<string>());
        Assert.True(item["IsError"]!.GetValue<bool>());
    }

    [Fact]
    public async Task A_failed_device_write_restores_the_old_value()
    {
        var parameter = new Parameter("P", ElementType.Float, 1f, new TestParameterCommunication(7));
        var accessor = CreateAccessor(parameter);
        // Taking the communication offline makes the device write fail after 2.5 was applied in
        // memory, so the test expects the value 1 to be put back.
        _communication.IsOffline = true;

        var result = await Write(accessor, parameter, 0, "{\"TypedValue\":2.5}");

        Assert.True(result.IsError);
        Assert.Equal(1f, parameter.Value);
        Assert.False(parameter.IsChanged);
    }

    private DeviceAccessor CreateAccessor(Parameter parameter)
    {
        var root = new ParameterCatalogue("Root");
        root.Parameters.Add(parameter);
        // Seeding the device with the current value means each test sees only the change its own
        // write makes.
        _communication.DeviceValues[7] = parameter.Value;
        var accessor = new DeviceAccessor();
        accessor.SetDevice(new Device(root, _communication, "DEV1"));
        return accessor;
    }

    private static async Task<Models.WriteParametersResult> Write(DeviceAccessor accessor, Parameter parameter, int wireType, string valueJson)
    {
        // In a raw string with two dollar signs, doubled braces interpolate and single braces stay
        // JSON; the service finds the parameter by its Guid Id.
        var message = $$"""
            {
              "MessageType": 2,
              "MessageId": "{{Guid.NewGuid()}}",
              "DeviceId": "{{accessor.GetDeviceId()}}",
              "WriteToDevice": true,
              "Parameters": [ { "Id": "{{parameter.Id}}", "Name": "P", "ElementType": {{wireType}}, "ParameterValueMessage": {{valueJson}} } ]
            }
            """;
        var dto = (WriteParametersMessageBaseDto)new WriteParametersMessageResolver().GetMessage(message);
        return await new ParameterService().WriteDeviceParametersAsync(accessor, dto);
    }
}
