/*
 * Carries state for one logic run: a snapshot, by id, of every parameter that currently has a
 * value, plus optional outputs (tree number, step name, description and visible groups) set
 * through the setters and read back by WizardRoot.ExecuteLogic.
 */
namespace ConfigurationMaster.Model.StepLogic;

public class LogicContext
{
    public Dictionary<string, Parameter> Parameters { get; } = [];
    public WizardRoot Root { get; private set; }
    public string? TreeNum { get; private set; }
    public string? StepName { get; private set; }
    public string? Description { get; private set; }
    public List<string>? GroupsVision { get; private set; }

    public LogicContext(WizardRoot root)
    {
        this.Root = root;
        var parametrs = root.GetAllParameters();
        foreach (var parameter in parametrs)
            if (parameter.Value != null)
                Parameters.Add(parameter.Id, parameter);
    }

    public void SetTreeNum(string treeNum) => TreeNum = treeNum;
    public void SetStepName(string stepName) => StepName = WizardRoot.Localization.GetString(stepName);
    /// <summary>
    /// Empty or null names pass through unlocalized, the same way ParameterGroup stores them.
    /// </summary>
    public void SetGroupsVision(List<string> groupsVision) => GroupsVision = groupsVision.Select(g => string.IsNullOrEmpty(g) ? g : WizardRoot.Localization.GetString(g)).ToList();
    public void SetDescription(string description) => Description = description;
}
