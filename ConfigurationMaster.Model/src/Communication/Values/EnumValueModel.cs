/*
 * Enumerated value held as an integer key and shown through a table of captions.
 */
namespace ConfigurationMaster.Model.Communication.Values;

public class EnumValueModel(Dictionary<int, string> possibleValues, int value) : ValueModelBase, IStringValue
{
    /// <summary>
    /// Starting key, kept so IsChanged can tell whether either SetValue moved it.
    /// </summary>
    private readonly int _origValue = value;

    public int TypedValue { get; private set; } = value;

    public Dictionary<int, string> PossibleValues { get; } = possibleValues;

    public EnumValueModel() : this(new Dictionary<int, string>(), 0)
    {
    }
    
    /// <summary>
    /// Falls back to the number itself when the key has no caption: with captions {1: "On"}, key 1
    /// shows On and key 7 shows 7.
    /// </summary>
    public override string GetString()
    {
        PossibleValues.TryGetValue(TypedValue, out string caption);
        return caption ?? TypedValue.ToString();
    }

    internal override bool IsChanged() => _origValue != TypedValue;

    public override void SetValue(string value) => TypedValue = int.Parse(value);
    
    public void SetValue(int value) => TypedValue = value;
}
