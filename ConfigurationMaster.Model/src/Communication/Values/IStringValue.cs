/*
 * Implemented by value models that can be shown as text.
 */
namespace ConfigurationMaster.Model.Communication.Values;

public interface IStringValue
{
    string GetString();
}
