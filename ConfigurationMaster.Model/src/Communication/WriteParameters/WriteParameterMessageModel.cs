/*
 * One parameter value to write, identified by id and name with its element type; the constructor
 * fills the base's init-only properties.
 */
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.Model.Communication.WriteParameters;

public class WriteParameterMessageModel : ParameterMessageModelBase
{
    public WriteParameterMessageModel(string name, Guid id, ElementType elementType, ValueModelBase valueModelBase)
    {
        Name = name;
        Id = id;
        ElementType = elementType;
        ParameterValueModel = valueModelBase;
    }
}
