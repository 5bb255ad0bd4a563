/*
 * Names a parameter group, either localized from parsed JSON or given directly, with an optional
 * description that defaults to empty.
 */
using System.Diagnostics;
using ConfigurationMaster.JsonParser.Model;

namespace ConfigurationMaster.Model;

[DebuggerDisplay("{Name}")]
public class ParameterGroup
{
    public ParameterGroup(JsonGroup group)
    {
        // An empty or null group name is kept as is; only non-empty names go through localization.
        this.Name = string.IsNullOrEmpty(group.GroupName.Value) ? group.GroupName.Value : WizardRoot.Localization.GetString(group.GroupName.Value);
        if (group.Options?.Description != null)
            this.Description = group.Options.Description.Text;
    }

    public ParameterGroup(string name, string description)
    {
        this.Name = name;
        this.Description = description;
    }

    public string Name { get; }
    public string Description { get; } = string.Empty;
}
