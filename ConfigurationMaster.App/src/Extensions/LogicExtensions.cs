/*
 * Reads a WizardRoot, which holds blocks that each contain steps. It gathers the ids of hidden
 * steps and the names of blocks whose Vision option reads as false. It also picks a finish type
 * and the next block for a given step. Both of those first find the block containing the step;
 * when several blocks contain it, the last one is used.
 */
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.Model;

namespace ConfigurationMaster.App.Extensions;

public static class LogicExtensions
{
    internal static HashSet<Guid> GetDisabledOnOfflineDeviceTabIds(this WizardRoot logicContext)
    {
        // A step with null Options, or with IsVisible not equal to false, is not collected.
        return logicContext.Blocks
            .SelectMany(s => s.Steps)
            .Where(x => x.Options?.IsVisible == false)
            .Select(x => x.Id)
            .ToHashSet();
    }

    internal static HashSet<string> GetDisabledOnOfflineDeviceTitlePageButtons(this WizardRoot wizardRoot)
    {
        return wizardRoot
            .Blocks
            .Where(x => x.Options.Vision.IsFalseString())
            .Select(x => x.Name).ToHashSet();
    }
    
    /// <summary>
    /// Looks in the step's block for the first button whose trimmed, lower-cased function contains
    /// "finish". Only an exact key match selects a type: " Finish_2" gives Finish2, while "finish"
    /// alone, or no block or button at all, gives Finish1.
    /// </summary>
    internal static FinishType GetFinishType(this WizardRoot wizardRoot, Guid? stepId)
    {
        var finishTypes = new Dictionary<string, FinishType>();
        finishTypes.Add("finish_1", FinishType.Finish1);
        finishTypes.Add("finish_2", FinishType.Finish2);
        finishTypes.Add("finish_3", FinishType.Finish3);
        
        var block = wizardRoot.GetBlockByStepId(stepId);
        
        var buttons = block?.Steps
            .SelectMany(s => s.Options?.Buttons ?? [])
            .FirstOrDefault(b => b.Function.Trim().ToLower().Contains("finish"));

        var finishFunction = buttons?.Function.Trim().ToLower() ?? "finish_1";

        return finishTypes.GetValueOrDefault(finishFunction, FinishType.Finish1);
    }
    
    /// <summary>
    /// Returns null when no block contains the step or when that block is the last one.
    /// </summary>
    internal static Block? GetNextBlock(this WizardRoot logicContext, Guid? stepId)
    {
        var currentBlockIndex = logicContext.GetBlockIndexByStepId(stepId);

        if (currentBlockIndex < 0)
        {
            return null;
        }

        if (logicContext.Blocks.Count - 1 == currentBlockIndex)
        {
            return null;
        }

        return logicContext.Blocks[currentBlockIndex + 1];
    }
    
    private static Block? GetBlockByStepId(this WizardRoot logicContext, Guid? stepId)
    {
        return logicContext.Blocks.LastOrDefault(b => b.Steps.Any(s => s.Id.Equals(stepId)));
    }
    
    private static int GetBlockIndexByStepId(this WizardRoot logicContext, Guid? stepId)
    {
        var block = logicContext.GetBlockByStepId(stepId);

        // The value -1 stands for "not found" and is checked by GetNextBlock.
        return block is null ? -1 : logicContext.Blocks.IndexOf(block);
    }
}
