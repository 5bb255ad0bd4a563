/*
 * Builds a wizard step from JSON: plain parameters, then grouped parameters, each with its own
 * ParameterGroup instance, then one child Step per tree branch keyed by tree number. Branch
 * parameters are also appended to the parent's Parameters, so parameter lists built from top-level
 * steps include them. SelectedStep names the chosen branch and is set from outside, as is a new
 * name through SetStepName.
 */
using System.Diagnostics;
using ConfigurationMaster.JsonParser.Model;

namespace ConfigurationMaster.Model;

[DebuggerDisplay("{Name}")]
public class Step
{
    public Guid Id { get; } = Guid.NewGuid();
    public string Name { get; private set; } = "[step name]";
    public List<ParameterGroup> Groups = [];
    public List<Parameter> Parameters { get; } = [];
    public StepOptions Options { get; }
    public Block Parent { get; }
    public string? ParentTreeNumber { get; }
    public List<JsonStepLogic> Logic { get; } = [];

    /// <summary>
    /// Словарь со значениями <TreeNum, Шаг>
    /// </summary>
    public Dictionary<string, Step> Tree { get; } = [];
    public string? SelectedStep { get; private set; } = null;

    public Step(JsonStep step, Block block)
    {
        this.Parent = block;

        if (step.StepName != null)
            Name = WizardRoot.Localization.GetString(step.StepName.Value);

        if (step.Parameters != null)
            Parameters.AddRange(step.Parameters.Select(p => new Parameter(this, p)));

        if (step.Groups != null)
        {
            Parameters.AddRange(step.Groups.SelectMany(g => g.Parametrs.Select(p => new Parameter(this, p, new ParameterGroup(g)))));
            // Each grouped parameter gets a new ParameterGroup, so groups are deduplicated by
            // name, keeping the first group with each name.
            Groups.AddRange(Parameters.Where(p => p.Group != null).Select(p => p.Group).DistinctBy(g => g.Name));
        }

        Logic.AddRange(step.StepLogic ?? []);
        Options = new StepOptions(step.Options);

        if (step.Trees != null)
        {
            foreach (var tp in step.Trees)
            {
                // Branch parameters are copied into this step's list as well; a repeated tree
                // number makes Dictionary.Add throw.
                var treeStep = new Step(tp, Logic, block);
                Parameters.AddRange(treeStep.Parameters);
                this.Tree.Add(tp.TreeNum, treeStep);
            }
        }
    }

    /// <summary>
    /// Конструктор только для шагов с деревом
    /// </summary>
    private Step(JsonTree step, List<JsonStepLogic> logic, Block block)
    {
        this.Name = WizardRoot.Localization.GetString(step.StepName.Value);
        this.Parent = block;
        this.ParentTreeNumber = step.TreeNum;
        // Branch options keep only the description URL; IsVisible stays false and Buttons stays
        // empty.
        this.Options = new StepOptions(step.Options, null);

        if (step.Parameters != null)
            Parameters.AddRange(step.Parameters.Select(p => new Parameter(this, p)));

        if (step.Groups != null)
        {
            Parameters.AddRange(step.Groups.SelectMany(g => g.Parametrs.Select(p => new Parameter(this, p, new ParameterGroup(g)))));
            Groups.AddRange(Parameters.Where(p => p.Group != null).Select(p => p.Group).DistinctBy(g => g.Name));
        }
    }

    public Step? GetTreeStep()
    {
        if (SelectedStep == null) return null;

        // Throws if the selected tree number is not a key of Tree.
        return Tree[SelectedStep];
    }

    public void SetSelectedStep(string treeNum) => SelectedStep = treeNum;
    public void SetStepName(string stepName) => Name = stepName;
}
