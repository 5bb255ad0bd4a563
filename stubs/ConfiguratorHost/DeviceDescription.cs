/*
 * Stand-in for the configurator's device reading: builds a Configurer.CommonObjects Device over the
 * in-memory device (MemoryDeviceCommunication) from a description file (Devices/*.json):
 * { "DeviceName", "Version", "Protocol", "Parameters": [ { "Name", "Uid", "ElementType", "Value",
 *   "PossibleValues": { "0": "title" } (Enum only), "Attributes": [ { "Name", "ElementType", "Value" } ] } ] }
 * Values are boxed as the configurator holds them: Float as float, Unsigned as ulong, Signed as
 * long, Enum as EnumValue, String as string.
 */
using System.Globalization;
using System.Text.Json;
using CommonFileConfigurationCommunication.Communications;
using CommonFileConfigurationCommunication.Communications.JalmenexConverters;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.Options;
using Configurer.CommonObjects.ProjectClasses;
using Configurer.CommonObjects.ValueTypes;
using Attribute = Configurer.CommonObjects.ConfigurationClasses.Attribute;
using Enum = Configurer.CommonObjects.ValueTypes.Enum;

namespace ConfiguratorHost;

public static class DeviceDescription
{
    public static Device Load(string path)
    {
        using var document = JsonDocument.Parse(File.ReadAllText(path));
        var root = document.RootElement;
        var communication = new MemoryDeviceCommunication(root.GetProperty("Protocol").GetString(), root.GetProperty("Version").GetString());
        var catalogue = new ParameterCatalogue(root.GetProperty("DeviceName").GetString());

        foreach (var item in root.GetProperty("Parameters").EnumerateArray())
        {
            var uid = item.GetProperty("Uid").GetInt32();
            var type = (ElementType)item.GetProperty("ElementType").GetInt32();
            var possibleValues = GetPossibleValues(item);
            var value = ParseValue(type, GetText(item.GetProperty("Value")), possibleValues);

            // Devices described by a file are known to the wizard by the uid in the
            // AdditionalIdOption; the device link and the status services use the communication
            // id, which is the uid as text here.
            var communicationParameters = new JalmenexParameterCommunication(uid.ToString(CultureInfo.InvariantCulture), 0, null, GetConverter(type));
            var parameter = new Parameter(item.GetProperty("Name").GetString(), type, value, communicationParameters);
            parameter.Options.Add(new AdditionalIdOption(uid));
            if (item.TryGetProperty("Attributes", out var attributes))
            {
                foreach (var attribute in attributes.EnumerateArray())
                {
                    var attributeType = (ElementType)attribute.GetProperty("ElementType").GetInt32();
                    var attributeValue = ParseValue(attributeType, GetText(attribute.GetProperty("Value")), possibleValues);
                    parameter.Attributes.Add(new Attribute(parameter, attribute.GetProperty("Name").GetString(), attributeType, attributeValue));
                }
            }

            catalogue.Parameters.Add(parameter);
            communication.SetDeviceValue(communicationParameters.Id, value);
        }

        return new Device(catalogue, communication, catalogue.Name);
    }

    /// <summary>
    /// Turns a value written as text into the value type of the element type; an enum value is
    /// the number of one of the possible values.
    /// </summary>
    public static object ParseValue(ElementType type, string text, IList<Enum> possibleValues) => type switch
    {
        ElementType.Float => float.Parse(text, CultureInfo.InvariantCulture),
        ElementType.Unsigned => ulong.Parse(text, CultureInfo.InvariantCulture),
        ElementType.Signed => long.Parse(text, CultureInfo.InvariantCulture),
        ElementType.Enum => new EnumValue(possibleValues,
            possibleValues.FirstOrDefault(x => x.Value == int.Parse(text, CultureInfo.InvariantCulture))
            ?? throw new FormatException($"{text} is not one of the possible values"), 0),
        ElementType.String => text,
        _ => throw new NotSupportedException($"Element type {type} is not supported by the description file")
    };

    /// <summary>
    /// The Jalmenex data type of a value of the element type and its size in bytes.
    /// </summary>
    private static JalmenexConverter GetConverter(ElementType type) => type switch
    {
        ElementType.Float => new FloatConverter(4, false),
        ElementType.Unsigned => new UbConverter(4),
        ElementType.Signed => new IntConverter(4),
        ElementType.Enum => new EnumConverter(1),
        _ => new StringConverter(64)
    };

    private static List<Enum> GetPossibleValues(JsonElement item)
    {
        var possibleValues = new List<Enum>();
        if (item.TryGetProperty("PossibleValues", out var values))
        {
            foreach (var value in values.EnumerateObject())
            {
                possibleValues.Add(new Enum(int.Parse(value.Name, CultureInfo.InvariantCulture), value.Value.GetString()));
            }
        }

        return possibleValues;
    }

    private static string GetText(JsonElement value) => value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
}
