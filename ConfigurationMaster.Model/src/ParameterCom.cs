/*
 * Keeps only the UID of a parameter's parsed COM definition.
 */
using ConfigurationMaster.JsonParser.Model;

namespace ConfigurationMaster.Model;

public class ParameterCom
{
    public ParameterCom(JsonCom com)
    {
        Uid = com.UID;
    }

    public string Uid { get; }
}
