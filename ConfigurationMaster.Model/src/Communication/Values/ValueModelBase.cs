/*
 * Contract each value model follows: show itself as text, take a value from text, and report
 * change.
 */
namespace ConfigurationMaster.Model.Communication.Values;

public abstract class ValueModelBase
{
    public abstract string GetString();

    internal abstract bool IsChanged();

    public abstract void SetValue(string value);
}
