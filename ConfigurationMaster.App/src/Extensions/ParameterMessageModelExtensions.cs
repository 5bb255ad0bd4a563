/*
 * Looks up a parameter's attributes by type, with the first matching attribute winning. GetUom
 * also accepts a null model. It returns an empty string when the model is null, the unit attribute
 * is missing, or its value is not a StringValueModel.
 */
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Attribute;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Extensions;

internal static class ParameterMessageModelExtensions
{
    /// <summary>
    /// Each of these getters returns null when the parameter has no attribute of that type.
    /// </summary>
    internal static AttributeMessageModel? GetMinValueAtribute(this ParameterMessageModel parameterMessageModel)
    {
        return parameterMessageModel.GetAttributeByType(AttributeType.MinValue);
    }
    
    internal static AttributeMessageModel? GetMaxValueAtribute(this ParameterMessageModel parameterMessageModel)
    {
        return  parameterMessageModel.GetAttributeByType(AttributeType.MaxValue);
    }
    
    internal static AttributeMessageModel? GetUomAtribute(this ParameterMessageModel parameterMessageModel)
    {
        return  parameterMessageModel.GetAttributeByType(AttributeType.Uom);
    }
    
    internal static string GetUom(this ParameterMessageModel? parameterMessageModel)
    {
        return (parameterMessageModel?.GetAttributeByType(AttributeType.Uom)
            ?.AttributeValueModel as StringValueModel)?.TypedValue ?? string.Empty;
    }

    private static AttributeMessageModel? GetAttributeByType(this ParameterMessageModel parameterMessageModel,
        AttributeType attributeType)
    {
        return  parameterMessageModel.Attributes.FirstOrDefault(a => a.AttributeType.Equals(attributeType));
    }
}
