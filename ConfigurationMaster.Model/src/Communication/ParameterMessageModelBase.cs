/*
 * Shared parameter fields. Id and Name can also be set by object initializers, but the value model
 * and element type only by derived constructors. The defaults avoid nulls (an empty name and an
 * empty string value), and ElementType starts at its zero value, Float.
 */
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.Model.Communication;

public class ParameterMessageModelBase
{
    public Guid Id { get; init; }
    public string Name { get; init; } = string.Empty;
    public ValueModelBase ParameterValueModel { get; protected init; } = new StringValueModel(string.Empty);
    public ElementType ElementType { get; protected init; }
}
