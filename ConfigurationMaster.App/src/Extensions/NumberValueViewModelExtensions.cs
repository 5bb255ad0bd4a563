/*
 * Formats a number parameter's limits for display, both as a short range text and as a multi-line
 * tooltip. The limits and unit come from optional attribute models, and any missing or non-numeric
 * attribute is treated as absent.
 */
using System.Globalization;
using ConfigurationMaster.Model.Communication.Attribute;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Extensions;

internal static class NumberValueViewModelExtensions
{
    /// <summary>
    /// Gives "1..10" with both limits, "..10" with only a max, "1.." with only a min, and an empty
    /// string with neither. Here the decimals use the current culture, unlike the tooltip.
    /// </summary>
    internal static string GetMinMaxValueText(
        AttributeMessageModel? minValAttr,
        AttributeMessageModel? maxValAttr)
    {
        var minVal = minValAttr?.AttributeValueModel.AsNumberValue()?.GetDecimal();
        var maxVal = maxValAttr?.AttributeValueModel.AsNumberValue()?.GetDecimal();
        var result = string.Empty;
        var min = minVal?.ToString() ?? string.Empty;
        var max = maxVal?.ToString() ?? string.Empty;

        if (minVal is not null && maxVal is not null)
        {
            result = $"{min}..{max}";
        }
        else if (minVal is null && maxVal is not null)
        {
            result = $"..{max}";
        }
        else if (minVal is not null && maxVal is null)
        {
            result = $"{min}..";
        }

        return result.Trim();
    }

    /// <summary>
    /// A choice has no range, so its tooltip shows the current choice only.
    /// </summary>
    internal static string GetMinMaxValueTooltip(this EnumValueModel enumValue) =>
        $"{Localization.Parameter.CurrentValue}: {enumValue.GetString()}";

    /// <summary>
    /// The tooltip lines are current value, min and max, each followed by the unit. A usable min
    /// replaces the current-value line. For example, min 0, max 100 and unit V give two lines,
    /// "min: 0 V" and "max: 100 V", with localized labels. The final Trim drops the trailing
    /// newline and the space left by an empty unit.
    /// </summary>
    internal static string GetMinMaxValueTooltip(
        this INumberValue numberVal,
        AttributeMessageModel? minValAttr,
        AttributeMessageModel? maxValAttr,
        AttributeMessageModel? uomAttr)
    {
        var uomStr = uomAttr?.AttributeValueModel.GetString() ?? string.Empty;
        var minValStr = string.Empty;
        var maxValStr = string.Empty;
        var currentValStr = $"{Localization.Parameter.CurrentValue}: {numberVal.GetDecimal().ToString(CultureInfo.InvariantCulture)} {uomStr}{Environment.NewLine}";


        if (minValAttr is not null)
        {
            var val = minValAttr.AttributeValueModel.AsNumberValue()?.GetDecimal().ToString(
                CultureInfo.InvariantCulture) ?? string.Empty;

            // An attribute whose value is not numeric yields an empty string here and is treated
            // as absent.
            if (!string.IsNullOrEmpty(val))
            {
                currentValStr = string.Empty;
                minValStr = $"{Localization.Parameter.MinValue}: {val} {uomStr}";
                minValStr += Environment.NewLine;
            }
        }

        if (maxValAttr is not null)
        {
            var val = maxValAttr.AttributeValueModel.AsNumberValue()?.GetDecimal().ToString(
                CultureInfo.InvariantCulture) ?? string.Empty;

            if (!string.IsNullOrEmpty(val))
            {
                maxValStr =  $"{Localization.Parameter.MaxValue}: {val} {uomStr}";
            }
        }

        // With only a current value and a max, the two are separated by a line break.
        return $"{currentValStr}{minValStr}{maxValStr}".Trim();
    }
}
