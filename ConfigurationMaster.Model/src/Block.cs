/*
 * Turns a parsed JSON block into one Step per step-dictionary entry, each linked back to this
 * block, and wraps its options, keeping only Vision.
 */
using ConfigurationMaster.JsonParser.Model;

namespace ConfigurationMaster.Model;

public class Block
{
    public Block(WizardRoot root, string name, JsonBlock block)
    {
        Root = root;
        Name = name;

        Steps.AddRange(block.Steps.StepsDictionary.Select(s => new Step(s.Value, this)));

        Options = new BlockOptions(block.Options);
    }

    public WizardRoot Root { get; }
    public string Name { get; }
    public List<Step> Steps { get; } = [];
    public BlockOptions Options { get; }

    public IEnumerable<Step> GetSelectedSteps()
    {
        foreach (var s in Steps)
        {
            // A step with a selected tree number yields its tree branch in place of itself; other
            // steps are yielded unchanged.
            if (s.SelectedStep != null)
                yield return s.Tree[s.SelectedStep];
            else
                yield return s;
        }
    }
}

public class BlockOptions
{
    public BlockOptions(JsonBlockOptions? options)
    {
        Vision = options?.Vision;
    }

    public string? Vision { get; private set; }
}
