/*
 * Casts and typed reads on value models that fall back to null, an empty string or 0 when the
 * model is of another type.
 */
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Extensions;

internal static class ValueModelExtensions
{
    internal static INumberValue? AsNumberValue(
        this ValueModelBase? valueModelBase)
    {
        return valueModelBase as INumberValue;
    }

    internal static string GetEnumValueTitle(
        this ValueModelBase valueModelBase)
    {
        EnumValueModel? enumValueModel = valueModelBase as EnumValueModel;
        int valueInt = valueModelBase is EnumValueModel intEnumValueModel
            ? intEnumValueModel.TypedValue
            : 0;

        // The title comes from PossibleValues keyed by TypedValue; a value with no entry gives an
        // empty string.
        return enumValueModel?.PossibleValues.GetValueOrDefault(valueInt, string.Empty) ?? string.Empty;
    }

    internal static ulong GetUlongValue(
        this ValueModelBase valueModelBase)
    {
        return valueModelBase is UlongValueModel uLongValueModel
            ? uLongValueModel.TypedValue
            : 0;
    }
}
