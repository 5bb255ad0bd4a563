/*
 * Unsigned 64-bit value that keeps its starting number for change detection.
 */
namespace ConfigurationMaster.Model.Communication.Values;

public class UlongValueModel : ValueModelBase, INumberValue
{
    private readonly ulong _origValue;

    public ulong TypedValue { get; private set; }

    public UlongValueModel(ulong value)
    {
        TypedValue = value;
        _origValue = value;
    }

    public decimal GetDecimal() => Convert.ToDecimal(TypedValue);

    public override string GetString() => TypedValue.ToString();

    /// <summary>
    /// The cast truncates toward zero, so 0.7 becomes 0. It throws OverflowException for -1 or
    /// lower, or for anything above ulong's maximum.
    /// </summary>
    public void SetValue(decimal value) => TypedValue = (ulong)value;

    public override void SetValue(string value) => TypedValue = ulong.Parse(value);

    internal override bool IsChanged() => !TypedValue.Equals(_origValue);
}
