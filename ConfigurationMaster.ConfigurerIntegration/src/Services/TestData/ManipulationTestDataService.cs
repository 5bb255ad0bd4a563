/*
 * Builds a device data message filled with random test values for a fixed set of parameter uids,
 * then serializes it with the injected value resolvers. For each uid, the matching source
 * parameter, if one is found, supplies the id, uid, name and full name; otherwise a new Guid and
 * the uid itself are used. The function DI step must run before the DI state step, because it
 * produces the bit string that the state value is parsed from. Parameters appear in the message in
 * the order they are added in GetTestManipulationData.
 */
using ConfigurationMaster.ConfigurerIntegration.Extensions.Json;
using ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Values;
using ConfigurationMaster.Messages;
using ConfigurationMaster.Messages.ConfigureDevice;
using ConfigurationMaster.Messages.DeviceData;
using ConfigurationMaster.Messages.Values;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Values;
using ConfigurationMaster.Model.Constatnts;
using ConfigurationMaster.Services.Extensions;

namespace ConfigurationMaster.ConfigurerIntegration.Services.TestData;

public class ManipulationTestDataService
{
    /// <summary>
    /// Holds the injected resolvers; they are used only when serializing the finished message.
    /// </summary>
    private readonly IEnumerable<IValueMessageResolver> _valueResolvers;

    public ManipulationTestDataService(IEnumerable<IValueMessageResolver> valueResolvers)
    {
        _valueResolvers = valueResolvers;
    }

    /// <summary>
    /// The resolvers are copied into a list before being passed to the serializer.
    /// </summary>
    public string GetTestManipulationDataMessageContent(List<ParameterMessageModel> sourceParameters)
        => GetTestManipulationData(sourceParameters)
            .SerializeDeviceDataMessageDto(_valueResolvers.ToList());

    private static DeviceDataMessageDto GetTestManipulationData(List<ParameterMessageModel> parameters)
    {
        var resultParameterList = new List<ParameterMessageDto>
        {
            GetValvePositionParameter(parameters),
            GetAccidentsParameter(parameters)
        };

        // The out bit string carries one random digit per DI uid into the state parameter built on
        // the next line, so these two calls cannot be swapped.
        resultParameterList.AddRange(GetFunctionDiParameters(
            parameters, 
            out var stateBiteMask));
        
        resultParameterList.Add(GetDiStateParameterMessage(parameters, stateBiteMask));
        
        resultParameterList.AddRange(GetBottomTableParameters(parameters));
        resultParameterList.Add(GetValveControlFloatParameterMessage(parameters));
        resultParameterList.Add(GetValveControlEnumParameterMessage(parameters));
        resultParameterList.Add(GetValveStateParameterMessage(parameters));

        // Every call creates a new message id, a new Guid and the current timestamp, so repeated
        // calls produce separate messages.
        return new DeviceDataMessageDto
        (
            MessageExtensions.GetNewMessageId(),
            Guid.NewGuid(),
            "Test",
            DeviceStatusDto.Active,
            DateTime.Now,
            string.Empty,
            resultParameterList
        );
    }

    #region GetTestManipulationParameters

    /// <summary>
    /// The random int is cast to ulong to fit the ulong parameter helper.
    /// </summary>
    private static ParameterMessageDto GetValvePositionParameter(List<ParameterMessageModel> parameters)
    {
        return GetTestUlongParamMessage(
            parameters.GetByUid("1404416"),
            (ulong)RandomExtensions.GetRandomInt(0, 100),
            "1404416");
    }

    private static ParameterMessageDto GetAccidentsParameter(List<ParameterMessageModel> parameters)
    {
        return GetTestUlongParamMessage(
            parameters.GetByUid("1321472"),
            (ulong)RandomExtensions.GetRandomInt(0, 100),
            "1321472");
    }

    /// <summary>
    /// Builds one enum parameter per uid in ManipulationConstatnts.FunctionsDiParameterUids and,
    /// alongside them, a string of 0/1 digits with one digit per uid, in that same order.
    /// </summary>
    private static List<ParameterMessageDto> GetFunctionDiParameters(
        List<ParameterMessageModel> parameters, 
        out string stateBiteMask)
    {
        var functionDiParametersMessages = new List<ParameterMessageDto>();
        stateBiteMask = string.Empty;

        foreach (var functionsDiParameterUid in ManipulationConstatnts.FunctionsDiParameterUids)
        {
            // FirstOrDefault returns null when no parameter has this uid; the enum helper then
            // falls back to the uid.
            var parameter = parameters.FirstOrDefault(x => x.Uid.Equals(functionsDiParameterUid));
            var diBitValue = Convert.ToInt16(RandomExtensions.GetRandomBool());
            // Each new digit is appended on the right, so the first uid ends up as the most
            // significant bit. For example, the bits 1, 1, 0 give "110", which is later parsed as
            // 6.
            stateBiteMask = $"{stateBiteMask}{diBitValue}";

            // The enum value is picked at random inside the helper, separately from the digit
            // added to the mask above.
            var diParameterMessage = GetTestEnumParameterMessage(
                parameter,
                functionsDiParameterUid);
            
            functionDiParametersMessages.Add(diParameterMessage);
        }

        return functionDiParametersMessages;
    }

    private static ParameterMessageDto GetDiStateParameterMessage(
        List<ParameterMessageModel> parameters, 
        string stateBiteMask)
    {
        var source = parameters.GetByUid("1396992");
        // The digits are parsed as a binary number. For example, "101" becomes 5
        // and "0011" becomes 3. An empty string, which happens when there are no DI uids, makes
        // Convert.ToUInt64 throw.
        var stateVal = Convert.ToUInt64(stateBiteMask, 2);

        return GetTestUlongParamMessage(
            source,
            stateVal,
            "1396992");
    }

    /// <summary>
    /// Builds one float parameter for each uid in ManipulationConstatnts.BottomTableParameterUids,
    /// each with its own random decimal.
    /// </summary>
    private static List<ParameterMessageDto> GetBottomTableParameters(List<ParameterMessageModel> parameters)
    {
        var bottomTableMessages = new List<ParameterMessageDto>();
        foreach (var bottomTableParameterUid in ManipulationConstatnts.BottomTableParameterUids)
        {
            var parameter = parameters.FirstOrDefault(x => x.Uid.Equals(bottomTableParameterUid));
            var parameterValueModel = RandomExtensions.GetRandomDecimal(); 
            
            var bottomTableParameterMessage = GetTestFloatParamMessage(
                parameter,
                parameterValueModel,
                bottomTableParameterUid);
            
            bottomTableMessages.Add(bottomTableParameterMessage);
        }

        return bottomTableMessages;
    }

    private static ParameterMessageDto GetValveControlEnumParameterMessage(List<ParameterMessageModel> parameters)
    {
        return GetTestEnumParameterMessage(
            parameters.GetByUid("1321728"),
            "1321728");
    }

    private static ParameterMessageDto GetValveControlFloatParameterMessage(List<ParameterMessageModel> parameters)
    {
        var uid = "2321408";
        var source = parameters.GetByUid(uid);
        // The random int is cast to ulong and then converted implicitly to the decimal parameter,
        // so the value is always a whole number.
        var floatValue = (ulong)RandomExtensions.GetRandomInt(0, 100);
        
        return GetTestFloatParamMessage(
            source,
            floatValue,
            uid);
    }

    private static ParameterMessageDto GetValveStateParameterMessage(List<ParameterMessageModel> parameters)
    {
        return GetTestEnumParameterMessage(
            parameters.GetByUid("1404160"),
            "1404160");
    }

    #endregion GetTestManipulationParameters

    #region GetTestParameterMessages

    /// <summary>
    /// Creates a Float parameter from a decimal. The cast to float can drop digits beyond float
    /// precision.
    /// </summary>
    private static ParameterMessageDto GetTestFloatParamMessage(
        ParameterMessageModel? source,
        decimal value,
        string uid)
    {
        return new ParameterMessageDto()
        {
            Id = source?.Id ?? Guid.NewGuid(),
            ElementType = ElementTypeDto.Float,
            Attributes = [],
            Uid = source?.Uid ?? uid,
            ParameterValueMessage = new FloatValueMessageDto((float)value),
            Name = source?.Name ?? uid,
            FullName = source?.FullName ?? uid
        };
    }

    /// <summary>
    /// Same construction as the float helper, but for a Ulong parameter carrying the given value
    /// unchanged.
    /// </summary>
    private static ParameterMessageDto GetTestUlongParamMessage(
        ParameterMessageModel? source,
        ulong value,
        string uid)
    {
        return new ParameterMessageDto()
        {
            Id = source?.Id ?? Guid.NewGuid(),
            ElementType = ElementTypeDto.Ulong,
            Attributes = [],
            Uid = source?.Uid ?? uid,
            ParameterValueMessage = new UlongValueMessageDto(value),
            Name = source?.Name ?? uid,
            FullName = source?.FullName ?? uid
        };
    }

    /// <summary>
    /// Creates an Enum parameter whose selected key is drawn at random from the source's possible
    /// values.
    /// </summary>
    private static ParameterMessageDto GetTestEnumParameterMessage(ParameterMessageModel? source, string uid)
    {
        // A missing source, or one whose value is not an EnumValueModel, is replaced by a default
        // EnumValueModel, and the random pick is made from that model's PossibleValues.
        var sourceEnumParameter = source?.ParameterValueModel as
                EnumValueModel ??
            new EnumValueModel();

        var possibleValue =
            sourceEnumParameter.PossibleValues.GetRandomListItem();

        // The message keeps the complete possible-value dictionary together with the key picked at
        // random above.
        var enumValue = new EnumValueMessageDto(
            sourceEnumParameter.PossibleValues,
            possibleValue.Key);

        return new ParameterMessageDto()
        {
            Id = source?.Id ?? Guid.NewGuid(),
            ElementType = ElementTypeDto.Enum,
            Attributes = [],
            Uid = source?.Uid ?? uid,
            ParameterValueMessage = enumValue,
            Name = source?.Name ?? uid,
            FullName = source?.FullName ?? uid
        };
    }

    #endregion GetTestParameterMessages
}
