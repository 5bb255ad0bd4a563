/*
 * Signed 64-bit value that keeps its starting number for change detection.
 */
using System.Globalization;

namespace ConfigurationMaster.Model.Communication.Values;

public class LongValueModel : ValueModelBase, INumberValue
{
    private readonly long _origValue;

    public long TypedValue { get; private set; }

    public LongValueModel(long value)
    {
        TypedValue = value;
        _origValue = value;
    }

    public decimal GetDecimal() => Convert.ToDecimal(TypedValue);

    public override string GetString() => TypedValue.ToString(CultureInfo.CurrentCulture);

    /// <summary>
    /// The cast drops any fraction toward zero, so 2.9 becomes 2 and -2.9 becomes -2. It throws
    /// OverflowException outside the long range.
    /// </summary>
    public void SetValue(decimal value) => TypedValue = (long)value;

    public override void SetValue(string value) => TypedValue = long.Parse(value);

    internal override bool IsChanged() => !TypedValue.Equals(_origValue);
}
