/*
 * Runs step logic read from JSON against a LogicContext. Each step tests an If condition over
 * parameter values, then either applies its Then actions or recurses into its Else steps. A
 * condition compares the current text of each named context parameter with allowed values taken
 * from an enum selection, a literal value list or an Active flag. A Then block either updates
 * step-level context state (tree number, step name, group visibility, description) or changes
 * parameters found through context.Root. Steps run in list order.
 */
using ConfigurationMaster.JsonParser.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ConfigurationMaster.Model.StepLogic;

public class LogicEvaluator
{
    public void Execute(List<JsonStepLogic> stepLogic, LogicContext context)
    {
        foreach (JsonStepLogic step in stepLogic)
        {
            if (EvaluateCondition(step.If, context))
            {
                ExecuteThen(step.JsonThen, context);
            }
            else
            {
                // Else branches are sorted by key before running, so they run in key order
                // whatever order the JSON gave; an empty dictionary does nothing.
                List<JsonStepLogic> elseLogic = step.ElseDictionary.OrderBy(e => e.Key).Select(e => e.Value).ToList();
                Execute(elseLogic, context);
            }
        }
    }

    private static bool EvaluateCondition(JsonCondition? condition, LogicContext context)
    {
        // A missing condition, or one with no parameters, counts as true, so the Then part runs
        // unconditionally.
        if (condition?.Parameters == null || condition.Parameters.Count == 0)
        {
            return true;
        }

        // Every listed parameter must match (a logical AND). A parameter matches if its current
        // value equals any one allowed value, compared as exact strings.
        bool isTrue = true;
        foreach (KeyValuePair<string, JsonParameterAction> parameterAction in condition.Parameters)
        {
            string contextValue = context.Parameters[parameterAction.Key].Value;
            List<string> values = GetParameterValue(parameterAction.Value, parameterAction.Key, context);
            // Once isTrue is false it stays false, but allowed values for the remaining entries
            // are still built.
            isTrue = isTrue && values.Any(value => contextValue.Equals(value));
        }
        
        return isTrue;
    }

    /// <summary>
    /// Allowed values come from the first source that is set, in this order: SelectedOption, then
    /// Value, then Active. If none is set the list is empty, so Any returns false and the condition
    /// fails.
    /// </summary>
    private static List<string> GetParameterValue(JsonParameterAction parameterAction, string id, LogicContext context)
    {
        List<string> values = new();
        if (!string.IsNullOrEmpty(parameterAction.SelectedOption))
        {
            var param = context.Parameters.First(p => p.Value.Id == id);
            // Options are enum keys joined by '|', for example "1|3". Each is turned into its
            // caption from the parameter's EnumValues, because the context value is compared as
            // caption text. int.Parse throws on a non-numeric option.
            if (parameterAction.SelectedOption.Contains('|'))
            {
                var options = parameterAction.SelectedOption.Split('|');
                foreach (var selectedOption in options)
                {
                    var pair = param.Value.EnumValues.First(pair => pair.Key == int.Parse(selectedOption));
                    values.Add(pair.Value);
                }
            }
            else
            {
                var pair = param.Value.EnumValues.FirstOrDefault(pair => pair.Key == int.Parse(parameterAction.SelectedOption));
                values.Add(pair.Value);
            }
        }
        else if (!string.IsNullOrEmpty(parameterAction.Value) && parameterAction.Value.Contains('|'))
        {
            // A literal "A|B" allows either A or B.
            var options = parameterAction.Value.Split('|');
            values.AddRange(options);
        }
        else if (!string.IsNullOrEmpty(parameterAction.Value))
        {
            values.Add(parameterAction.Value);
        }
        else if (!string.IsNullOrEmpty(parameterAction.Active))
        {
            values.Add(parameterAction.Active);
        }
        
        return values;
    }

    private static void ExecuteThen(JsonThen jsonThen, LogicContext context)
    {
        // The tree number is applied before the branch below, so it is set whether or not
        // parameter actions follow.
        if (!string.IsNullOrEmpty(jsonThen.TreeNum))
        {
            context.SetTreeNum(jsonThen.TreeNum);
        }

        // Step name, group visibility and description are applied only when the Then block has no
        // parameter actions; when it has them, these are skipped.
        if (jsonThen.Parameters == null)
        {
            if (jsonThen.StepName != null)
            {
                context.SetStepName(jsonThen.StepName.Value);
            }

            if (jsonThen.GroupVision != null)
            {
                context.SetGroupsVision(jsonThen.GroupVision);
            }

            if (!string.IsNullOrEmpty(jsonThen.Description?.HtmlUrl))
            {
                context.SetDescription(jsonThen.Description.HtmlUrl);
            }
            
            return;
        }
        
        foreach (KeyValuePair<string, JsonParameterAction> parameterAction in jsonThen.Parameters)
        {
            Parameter classParameter = context.Root.GetParameterById(parameterAction.Key);
            // For each parameter, Active is applied first, then SelectedOption, then Value.
            // bool.Parse accepts "true" or "false" in any case, and int.Parse needs a number;
            // otherwise each throws.
            if (!string.IsNullOrEmpty(parameterAction.Value.Active))
            {
                classParameter.IsActive = bool.Parse(parameterAction.Value.Active);
            }

            if (!string.IsNullOrEmpty(parameterAction.Value.SelectedOption))
            {
                classParameter.SelectedOption = int.Parse(parameterAction.Value.SelectedOption);
            }

            if (!string.IsNullOrEmpty(parameterAction.Value.Value))
            {
                classParameter.SetValue(parameterAction.Value.Value, callEventHandler: true);
            }
        }
    }
}
