/*
 * Decides whether a configuration attribute belongs to one fixed attribute type by matching its
 * trimmed, lowercased name against the names given at construction. A matching attribute is then
 * reported as that single type.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Messages.ConfigureDevice.Attribute;
using Attribute = Configurer.CommonObjects.ConfigurationClasses.Attribute;

namespace Jalmenex.ConfigurationMaster.Services.MessageResolvers.Out.ConfigureDevice.AttributeType;

internal class AttributeTypeResolverBase
{
    private readonly AttributeTypeDto _type;
    private readonly HashSet<string> _names;

    internal AttributeTypeResolverBase(AttributeTypeDto attributeType, HashSet<string> names)
    {
        _type = attributeType;
        // Names are stored trimmed and lowercased, so " Range " and "range" collapse into one set
        // entry.
        _names = names.Select(n => n.Trim().ToLower()).ToHashSet();
    }

    public bool IsAttributeSatisfied(Attribute attribute)
    {
        var attributeName = attribute.Name.Trim().ToLower();
        
        // For example, a stored "range" matches an attribute named "RANGE ".
        return _names.Select(n => n.Trim().ToLower()).Contains(attributeName);
    }
    
    public AttributeTypeDto GetAttributeType(Attribute attribute)
    {
        // The attribute argument is not read, so every call returns the type given to the
        // constructor.
        return _type;
    }
}
