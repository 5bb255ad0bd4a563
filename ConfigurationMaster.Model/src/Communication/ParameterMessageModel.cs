/*
 * Full description of one parameter. Besides the base id, name, value and element type, it adds a
 * string Uid, a full name and an attribute list such as limits, unit and default.
 */
using System.Diagnostics;
using ConfigurationMaster.Model.Communication.Attribute;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.Model.Communication;

/// <summary>
/// The debugger shows each instance as its name followed by its id.
/// </summary>
[DebuggerDisplay("{Name}, {Id}")]
public class ParameterMessageModel : ParameterMessageModelBase
{
    public string Uid { get; }
    public string FullName { get; }
    public List<AttributeMessageModel> Attributes { get; }

    /// <summary>
    /// The constructor sets the base class's init-only and protected-init properties, which C#
    /// allows from a derived constructor.
    /// </summary>
    public ParameterMessageModel(
        Guid id,
        string uid,
        string name,
        string fullName,
        ValueModelBase parameterValueModel,
        List<AttributeMessageModel> attributes,
        ElementType elementType)
    {
        Id = id;
        Uid = uid;
        Name = name;
        FullName = fullName;
        ParameterValueModel = parameterValueModel;
        Attributes = attributes;
        ElementType = elementType;
    }
}
