/*
 * Builds a sample tree of parameter groups and parameters, and splits a flat node list into
 * unnamed groups. CreateTestNodes2 picks either a flat list (FillNodes) or nested groups
 * (FillGroups). FillGroups recurses through FillChildGroups until the nesting level reaches
 * maxNesting - 1, where FillChildNodes adds leaf parameters. A counter passed by ref numbers every
 * node below the roots in creation order across the whole tree. At each level, siblings are
 * chained through prev and SetNext. SeparateByGroups wraps nodes into groups of shrinking size and
 * cuts the sibling links at each group's edges.
 */
using ConfigurationMaster.App.Models.EventArgs;
using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.App.ViewModels.Inputs.ComboBox;
using ConfigurationMaster.App.ViewModels.ParameterList;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Attribute;
using ConfigurationMaster.Model.Communication.Values;
using EventArgs = ConfigurationMaster.App.Models.EventArgs;

namespace ConfigurationMaster.App.Extensions;

internal static class ListNodeViewModelExtensions
{
    #region Методы для создания тестовых наборов строк

    /// <summary>
    /// Recursion stops one level early, so the deepest level holds parameters, not groups. With
    /// nodesCount 9 and maxNesting 2, each root gets 9 child groups at nesting 0, and each of those
    /// gets 9 parameters at nesting 1.
    /// </summary>
    private static void FillChildGroups(
        ListNodeViewModel parent,
        int nodesCount,
        int nesting,
        int maxNesting,
        ref int currentNumber,
        EventHandler<EventArgs.ParameterUpdatedEventArgs> parameterUpdated)
    {
        if (nesting >= maxNesting - 1)
        {
            FillChildNodes(parent, nodesCount, ref currentNumber, parameterUpdated);
            return;
        }

        ListNodeViewModel? prev = null;

        for (var i = 0; i < nodesCount; i++)
        {
            var child = CreateParameterGroupNode(currentNumber, parent, prev);
            currentNumber++;

            // The child's subtree is filled before moving on, so currentNumber runs depth-first. A
            // group's descendants are numbered before its next sibling.
            FillChildGroups(child, nodesCount, nesting + 1, maxNesting, ref currentNumber, parameterUpdated);
            prev?.SetNext(child);
            prev = child;

            (parent as ParameterGroupViewModel)?.Add(child);
        }
    }

    /// <summary>
    /// Roots are numbered by the loop index i, while every descendant takes the shared counter.
    /// Trace for root 0: it gets number 0 and the counter moves to 1, its first child group gets 1,
    /// that group's parameters get 2..10, and the next child group gets 11.
    /// </summary>
    private static List<ListNodeViewModel> FillGroups(int nodesCount, int maxNesting, EventHandler<EventArgs.ParameterUpdatedEventArgs> parameterUpdated)
    {
        var result = new List<ListNodeViewModel>();
        var current = 0;
        ListNodeViewModel? prev = null;

        for (var i = 0; i < nodesCount; i++)
        {
            var parent = CreateParameterGroupNode(i, null, prev);
            current++;

            // Roots start at nesting 0, so maxNesting 1 would put parameters directly under the
            // roots.
            FillChildGroups(parent, nodesCount, 0, maxNesting, ref current, parameterUpdated);
            prev?.SetNext(parent);
            prev = parent;
            result.Add(parent);
        }
        
        return result;
    }

    /// <summary>
    /// Used when maxNesting is 0. It gives top-level parameters with no parent, linked only to each
    /// other.
    /// </summary>
    private static List<ListNodeViewModel> FillNodes(int nodesCount, EventHandler<EventArgs.ParameterUpdatedEventArgs> parameterUpdated)
    {
        var result = new List<ListNodeViewModel>();
        ListNodeViewModel? prev = null;

        for (var i = 0; i < nodesCount; i++)
        {
            var parent = CreateParameterNode(i, null, prev, parameterUpdated);
            prev?.SetNext(parent);
            prev = parent;
            result.Add(parent);
        }

        return result;
    }

    private static void FillChildNodes(
        ListNodeViewModel parent,
        int nodesCount,
        ref int currentNumber,
        EventHandler<EventArgs.ParameterUpdatedEventArgs> parameterUpdated)
    {
        ListNodeViewModel? prev = null;

        for (var i = 0; i < nodesCount; i++)
        {
            var child = CreateParameterNode(currentNumber, parent, prev, parameterUpdated);
            currentNumber++;

            prev?.SetNext(child);
            prev = child;

            (parent as ParameterGroupViewModel)?.Add(child);
        }
    }

    private static ParameterGroupViewModel CreateParameterGroupNode(
        int number,
        ListNodeViewModel? parent,
        ListNodeViewModel? prev)
    {
        var guid = Guid.NewGuid();
        
        return new ParameterGroupViewModel(
            guid.ToString(),
            guid.ToString(),
            guid,
            parent,
            prev,
            number);
    }
    
    /// <summary>
    /// The input view model and element type depend on the node's number. Number 2 gets a decimal
    /// input typed Float32, number 3 gets a combo box, and all others get a string input. Under
    /// FillGroups these are the first two parameters of the first child group.
    /// </summary>
    private static ParameterViewModel CreateParameterNode(
        int number,
        ListNodeViewModel? parent,
        ListNodeViewModel? prev,
        EventHandler<EventArgs.ParameterUpdatedEventArgs> parameterUpdated)
    {
        var guid = Guid.NewGuid();
        var stringGuid = guid.ToString();
        var parameterName = guid.ToString();

        // The handler wraps the input's ValueChangedEventArgs into a ParameterUpdatedEventArgs
        // carrying this parameter's guid, so a listener can tell which parameter changed.
        InputViewModelBase valueVM = CreateStringValueViewModel(number, (sender, args)
            => parameterUpdated.Invoke(sender, new(guid, args))
        );

        var elementType = ElementType.String;

        if (number == 2)
        {
            valueVM = CreateDecimalValueViewModel(number, (sender, args)
                => parameterUpdated.Invoke(sender, new(guid, args))
            );
            
            elementType = ElementType.Float32;
        }

        if (number == 3)
        {
            valueVM = CreateEnumValueViewModel(number, (sender, args)
                => parameterUpdated.Invoke(sender, new(guid, args))
            );
            
            elementType = ElementType.String;
        }

        // The message model used for the min/max view model is always string-typed, whichever
        // input was chosen above.
        var stringParameterModel = new StringValueModel(stringGuid);
        
        var parameterModel = new ParameterMessageModel(
            guid,
            guid.ToString(),
            parameterName,
            stringGuid,
            stringParameterModel,
            [],
            ElementType.String);

        var minMaxVM = new ParameterMinMaxValueViewModel(parameterModel); 
        
        return new ParameterViewModel(
            null,
            null,
            null,
            guid,
            stringGuid,
            parameterName,
            guid.ToString(),
            parent,
            prev,
            number,
            parameterUpdated,
            elementType,
            minMaxVM,
            valueVM);
    }

    private static StringInputViewModel CreateStringValueViewModel(
        int number,
        EventHandler<EventArgs.ValueChangedEventArgs> valueChanged)
    {
        var valueVM = new StringInputViewModel($"Значение {number}", false);
        valueVM.ValueChanged += valueChanged;
        return valueVM;
    }
    
    private static DecimalInputViewModel CreateDecimalValueViewModel(int number,
        EventHandler<EventArgs.ValueChangedEventArgs> valueChanged)
    {
        var valueVM = new DecimalInputViewModel((decimal)number, null, null, "г", true);
        valueVM.ValueChanged += valueChanged;
        return valueVM;
    }

    private static ComboBoxViewModel CreateEnumValueViewModel(int number,
        EventHandler<EventArgs.ValueChangedEventArgs> valueChanged)
    {
        var dict = new Dictionary<int, string>();

        // Keys run from 0 to number inclusive, so number 3 gives four entries, 0 to 3.
        for (var i = 0; i <= number; i++)
        {
            dict.Add(i, $"Значение {i}");
        }
        
        var valueVM = new ComboBoxViewModel(dict, number, true);
        valueVM.ValueChanged += valueChanged;
        return valueVM;
    }
    #endregion

    public static List<ListNodeViewModel> CreateTestNodes2(
        EventHandler<EventArgs.ParameterUpdatedEventArgs> parameterUpdated)
    {
        var nodesCount = 9;
        var maxNesting = 2;

        return maxNesting == 0
            ? FillNodes(nodesCount, parameterUpdated)
            : FillGroups(nodesCount, maxNesting, parameterUpdated);
    }

    /// <summary>
    /// Fewer than 6 nodes go into one group, which keeps their existing sibling links. Otherwise
    /// the first group takes ceil(n / 2) nodes and each later group takes one fewer. For 9 nodes
    /// that is 5 then 4; for 6 it is 3, 2, 1; for 10 it is 5, 4, 1.
    /// </summary>
    internal static List<ParameterGroupViewModel> SeparateByGroups(
        this List<ListNodeViewModel> nodes)
    {
        if (nodes.Count < 6)
        {
            var singleGroup = new ParameterGroupViewModel(
                string.Empty, 
                string.Empty, 
                Guid.NewGuid(),
                null, 
                null, 
                0);
            
            singleGroup.AddRange(nodes);
            return [singleGroup];
        }
        
        var groups = new List<ParameterGroupViewModel>();
        var takeCount = nodes.Count / 2;

        if (nodes.Count % 2 != 0)
        {
            takeCount += 1;
        }

        for (var i = 0; i < nodes.Count;)
        {
            var group = nodes.Skip(i).Take(takeCount).Select(x => x).ToList();
            // The index advances by the count actually taken, so a last group shorter than
            // takeCount still ends the loop at nodes.Count.
            i += group.Count;

            var newGroup = new ParameterGroupViewModel(
                string.Empty, 
                string.Empty, 
                Guid.NewGuid(),
                null, 
                null, 
                0);
            
            newGroup.AddRange(group);
                
            groups.Add(newGroup);

            takeCount -= 1;
        }
        
        foreach (var group in groups)
        {
            // Every group here holds at least one node, so Children[0] exists. Clearing the outer
            // links keeps a group's first and last nodes from pointing into a neighbouring group.
            group.Children[0].SetPrev(null);
            group.Children.Last().SetNext(null);
        }
        
        return groups;
    }
}
