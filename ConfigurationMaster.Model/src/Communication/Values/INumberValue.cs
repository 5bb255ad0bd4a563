/*
 * Lets numeric value models be read and written as decimal whatever type they store.
 */
namespace ConfigurationMaster.Model.Communication.Values;

public interface INumberValue
{
    decimal GetDecimal();
    void SetValue(decimal value);
}
