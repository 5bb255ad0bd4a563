/*
 * Text value that reports a change whenever the current text differs from the starting text.
 */
namespace ConfigurationMaster.Model.Communication.Values;

public class StringValueModel : ValueModelBase, IStringValue
{
    private readonly string _origValue;

    public string TypedValue { get; private set; }

    public StringValueModel()
    {
        TypedValue = string.Empty;
        _origValue = string.Empty;
    }
    
    public StringValueModel(string value)
    {
        TypedValue = value;
        _origValue = value;
    }
    
    public override string GetString() => TypedValue;

    public override void SetValue(string value) => TypedValue = value;

    /// <summary>
    /// string.Equals is ordinal and case-sensitive, so changing "abc" to "ABC" counts as a change.
    /// </summary>
    internal override bool IsChanged() => !TypedValue.Equals(_origValue);
}
