/*
 * Date and time value that formats and parses text with the current culture, so its text form
 * depends on the machine's regional settings. The parameterless constructor starts at
 * DateTime.MinValue.
 */
using System.Globalization;

namespace ConfigurationMaster.Model.Communication.Values;

public class DateTimeValueModel : ValueModelBase, IStringValue
{
    public DateTime TypedValue { get; private set; }

    public DateTimeValueModel() => TypedValue = default;
    

    public DateTimeValueModel(DateTime value) => TypedValue = value;

    public override string GetString() => TypedValue.ToString(CultureInfo.CurrentCulture);

    internal override bool IsChanged() => false;

    /// <summary>
    /// DateTime.Parse throws FormatException for text it cannot read.
    /// </summary>
    public override void SetValue(string value) => TypedValue = DateTime.Parse(value, CultureInfo.CurrentCulture);
}
