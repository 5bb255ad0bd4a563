/*
 * Root of the wizard model. Load creates the shared Localization, the title page and the blocks
 * from JSON, then matches each parameter to a device parameter, copies its enum choices and value,
 * forwards its events to OnParameterChanged and runs each top-level step's logic. ExecuteLogic is
 * public and reapplies one step's name, branch and visible groups from a fresh context.
 */
using ConfigurationMaster.JsonParser;
using ConfigurationMaster.JsonParser.Model;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.StepLogic;

namespace ConfigurationMaster.Model;

public class WizardRoot
{
    /// <summary>
    /// Static and shared by every model class, so each Load replaces it, and it must be set before
    /// any model object is built.
    /// </summary>
    public static Localization Localization { get; private set; } = null!;

    public TitlePage TitlePage { get; private set; } = null!;
    public EventHandler<EventArgs>? OnParameterChanged { get; set; }
    public List<Block> Blocks { get; } = [];
    public List<Parameter> Parameters => GetAllParameters();

    internal void Load(ConfigureDeviceMessageModel? deviceConfiguration, JsonRoot? jsonRoot, string localizationFile)
    {
        Localization = new Localization(localizationFile, "ru");
        TitlePage = new TitlePage(jsonRoot!.TitlePage);
        // A repeated configuration replaces the blocks of the previous one.
        Blocks.Clear();
        Blocks.AddRange(jsonRoot.BlocksDictionary.Select(b => new Block(this, b.Key, b.Value)));
        LoadDeviceConfiguration(deviceConfiguration!);
    }

    private void LoadDeviceConfiguration(ConfigureDeviceMessageModel deviceConfiguration)
    {
        foreach (var parameter in GetAllParameters())
        {
            // Matching tries the UID string first, then the device id if the UID parses as a Guid;
            // unmatched parameters stay unloaded and unsubscribed.
            var dp = deviceConfiguration.Parameters.FirstOrDefault(p => p.Uid == parameter.Com.Uid);
            if (dp == null && Guid.TryParse(parameter.Com.Uid, out Guid parameterId))
                dp = deviceConfiguration.Parameters.FirstOrDefault(p => p.Id.Equals(parameterId));

            if (dp == null)
                continue;

            var value = dp.ParameterValueModel.GetString();
            // Only the first enum-valued attribute supplies choices, and they are added before
            // Load so SetValue can resolve the value.
            var attribute = dp.Attributes.FirstOrDefault(a => a.AttributeValueModel is Model.Communication.Values.EnumValueModel);
            if (attribute != null)
            {
                var enumvalues = ((Model.Communication.Values.EnumValueModel)attribute.AttributeValueModel).PossibleValues;
                foreach (var ev in enumvalues)
                    parameter.EnumValues.Add(ev.Key, ev.Value);
            }

            parameter.Load(dp.Id, dp.Name, dp.FullName, value, this);
            // Subscribed after Load, so the initial value does not reach the root handler; the
            // forwarded event carries EventArgs.Empty.
            parameter.OnParameterChanged += (object? sender, ParameterChangedEventArgs args) => this.OnParameterChanged?.Invoke(sender, EventArgs.Empty);
        }

        var allSteps = Blocks.SelectMany(b => b.Steps);
        foreach (var step in allSteps)
        {
            this.ExecuteLogic(step);
        }
    }

    public LogicContext ExecuteLogic(Step step)
    {
        // All of the step's parameters, branch ones included, are reactivated so the rules start
        // from an all-active state.
        foreach (var param in step.Parameters)
            param.IsActive = true;

        var evaluator = new LogicEvaluator();
        var context = new LogicContext(this);
        evaluator.Execute(step.Logic, context);

        if (context.StepName != null)
            step.SetStepName(context.StepName);

        // A tree number is applied only to steps that have branches.
        if (context.TreeNum != null && step.Tree.Any())
            step.SetSelectedStep(context.TreeNum);

        // The visible groups are picked from all of the step's own groups, so a hidden group can
        // show again.
        if (context.GroupsVision != null)
            step.Groups = step.Parameters.Where(p => p.Step == step && p.Group != null).Select(p => p.Group!).DistinctBy(g => g.Name).Where(g => context.GroupsVision.Contains(g.Name)).ToList();

        return context;
    }

    public Step GetStepById(Guid stepId)
    {
        // Searches top-level steps, then tree branches; First throws if the id is unknown.
        Step step = Blocks.SelectMany(b => b.Steps).Concat(this.Blocks.SelectMany(b => b.Steps).SelectMany(s => s.Tree.Values)).First(s => s.Id == stepId);
        return step;
    }

    public Parameter GetParameterById(string id)
    {
        var parameter = GetAllParameters().First(p => p.Id == id);
        return parameter;
    }

    public string? GetParameterValueById(string id)
    {
        var parameter = GetParameterById(id);

        // Enum parameters report their key as text, such as "2", rather than the display value.
        return parameter.SelectedOption != null ? parameter.SelectedOption.ToString() : parameter.Value;
    }

    public List<Parameter> GetAllParameters()
    {
        return Blocks.SelectMany(b => b.Steps.SelectMany(s => s.Parameters)).ToList();
    }
}
