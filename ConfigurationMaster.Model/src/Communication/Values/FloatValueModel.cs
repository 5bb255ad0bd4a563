/*
 * Single-precision value that converts to and from decimal for numeric editing and keeps its
 * starting value for change detection.
 */
using System.Globalization;

namespace ConfigurationMaster.Model.Communication.Values;

/// <summary>
/// Float value; text input is parsed and displayed with invariant culture.
/// </summary>
public class FloatValueModel : ValueModelBase, INumberValue
{
    private readonly float _origValue;

    public float TypedValue { get; private set; }

    public FloatValueModel(float value)
    {
        TypedValue = value;
        _origValue = value;
    }

    /// <summary>
    /// Convert.ToDecimal keeps about seven significant digits and throws OverflowException for NaN
    /// or infinity.
    /// </summary>
    public decimal GetDecimal() => Convert.ToDecimal(TypedValue);

    public void SetValue(decimal value) => TypedValue = (float)value;

    public override void SetValue(string value) => TypedValue = float.Parse(value, CultureInfo.InvariantCulture);

    public override string GetString() => TypedValue.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// Equals, unlike ==, treats NaN as equal to NaN, so a NaN left untouched is not reported as
    /// changed.
    /// </summary>
    internal override bool IsChanged() => !TypedValue.Equals(_origValue);
}
