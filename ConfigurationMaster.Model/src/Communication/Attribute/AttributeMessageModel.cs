/*
 * Carries one named attribute of a parameter, such as a minimum, maximum, unit or default,
 * together with the value model that holds the attribute's value.
 */
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.Model.Communication.Attribute;

public class AttributeMessageModel
{
    public AttributeType AttributeType { get; set; }
    public string Name { get; set; }
    public ValueModelBase AttributeValueModel { get; set; }
    
    public AttributeMessageModel(AttributeType attributeType, string name, ValueModelBase attributeValueModel)
    {
        AttributeType = attributeType;
        Name = name;
        AttributeValueModel = attributeValueModel;
    }
    
    /// <summary>
    /// The parameterless form leaves AttributeType at Unknown, its zero value, and fills Name and
    /// the value with empty strings so neither is null.
    /// </summary>
    public AttributeMessageModel()
    {
        Name = string.Empty;
        AttributeValueModel = new StringValueModel();
    }
    
}
