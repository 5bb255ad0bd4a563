/*
 * Represents a tree node that groups parameter rows and nested groups, toggles its expanded state
 * and collects parameters from its whole subtree. Children added through Add or AddRange get their
 * HeightChanged hook set to this group's ChildHeightChanged. The border thickness is recomputed
 * after each addition and each toggle. GetParameters and GetChangedParameters walk child groups
 * recursively and remove duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using Avalonia;
using ReactiveUI;

namespace ConfigurationMaster.App.ViewModels.ParameterList;

public class ParameterGroupViewModel : ListNodeViewModel
{
    private Thickness _borderThickness;
    public ReactiveCommand<Unit, Unit> ExpandCommand { get; }
    /// <summary>
    /// The setter is public; a list assigned directly skips the HeightChanged wiring and the border
    /// update that Add and AddRange perform.
    /// </summary>
    public List<ListNodeViewModel> Children { get; set; }

    public ParameterGroupViewModel(string name, string description, Guid id, ListNodeViewModel? parent,
        ListNodeViewModel? prevNode, int number) : base(name, description, id.ToString(), parent, prevNode, number)
    {
        Children = [];
        ExpandCommand = ReactiveCommand.Create(Expand);
        RecalculateBorderThickness();
    }

    private void Expand()
    {
        // Each call flips the state; the border is recomputed before the child panel height.
        IsExpanded = !IsExpanded;
        RecalculateBorderThickness();
        RecalcChildPanelheight();
    }

    public void Add(ListNodeViewModel listNodeViewModel)
    {
        Children.Add(listNodeViewModel);
        RecalculateBorderThickness();
        listNodeViewModel.HeightChanged = ChildHeightChanged;
    }

    public void AddRange(List<ListNodeViewModel> listNodeViewModels)
    {
        Children.AddRange(listNodeViewModels);
        RecalculateBorderThickness();
        foreach (var viewModel in listNodeViewModels) viewModel.HeightChanged = ChildHeightChanged;
    }

    public Thickness BorderThickness
    {
        get => _borderThickness;
        set => this.RaiseAndSetIfChanged(ref _borderThickness, value);
    }

    protected override List<ListNodeViewModel> GetChildren()
    {
        return Children;
    }

    /// <summary>
    /// Called from the constructor and sealed, so no further override runs there; left and right
    /// are always 1, while top and bottom come from the base calculation.
    /// </summary>
    protected sealed override void RecalculateBorderThickness()
    {
        base.RecalculateBorderThickness();
        BorderThickness = new Thickness(1, Top, 1, Bottom);
    }

    private List<ParameterViewModel> GetChildrenParameters()
    {
        return GetChildren()
            .Where(c => c is ParameterViewModel)
            .Cast<ParameterViewModel>()
            .Select(p => p).ToList();
    }

    private List<ParameterGroupViewModel> GetChildrenGroups()
    {
        return GetChildren()
            .Where(c => c is ParameterGroupViewModel)
            .Cast<ParameterGroupViewModel>()
            .Select(gr => gr).ToList();
    }

    /// <summary>
    /// Direct children whose input reports a change come first, then each child group's results in
    /// order; DistinctBy on NodeId keeps the first occurrence.
    /// </summary>
    internal List<ParameterViewModel> GetChangedParameters()
    {
        var parameters = GetChildrenParameters()
            .Where(p => p.ValueChanged())
            .Select(p => p).ToList();
        foreach (var group in GetChildrenGroups())
        {
            var groupParameters = group.GetChangedParameters();
            parameters.AddRange(groupParameters);
        }

        parameters = parameters.DistinctBy(p => p.NodeId).ToList();
        return parameters;
    }

    /// <summary>
    /// Built from GetParameters, which already removes duplicate ParameterIds, so the set has one
    /// entry per returned parameter.
    /// </summary>
    internal HashSet<Guid> GetParameterIds()
    {
        return (GetParameters()).Select(p => p.ParameterId).ToHashSet();
    }

    /// <summary>
    /// Unlike GetChangedParameters this removes duplicates by ParameterId, so two rows for one
    /// parameter collapse to the first found, with direct children ahead of nested ones.
    /// </summary>
    internal List<ParameterViewModel> GetParameters()
    {
        var parameters = Children
            .Where(x => x is ParameterViewModel)
            .Cast<ParameterViewModel>()
            .Select(x => x).ToList();
        foreach (var group in Children
                     .Where(x => x is ParameterGroupViewModel)
                     .Cast<ParameterGroupViewModel>()
                     .Select(x => x).ToList())
        {
            var groupParameters = group.GetParameters();
            parameters.AddRange(groupParameters);
        }

        return parameters.DistinctBy(x => x.ParameterId).Select(x => x).ToList();
    }
}
