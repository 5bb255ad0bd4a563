/*
 * Abstract node of a collapsible parameter tree. Each node keeps links to its parent and its
 * previous and next siblings, and uses them to work out its Top and Bottom border flags;
 * RecalculateBorderThickness then recurses into the children a derived class returns from
 * GetChildren. Heights go the other way: a child's SetHeight raises HeightChanged,
 * ChildHeightChanged recomputes the sum, and the sum becomes ChildPanelHeight only while the node
 * is expanded. SetNext and SetPrev redo the borders whenever a sibling link changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia.Controls;
using ConfigurationMaster.App.Services.ParameterValue;
using ReactiveUI;

namespace ConfigurationMaster.App.ViewModels.ParameterList;

public abstract class ListNodeViewModel : ViewModelBase
{
    public string Name { get; set; }
    public string Description { get; }
    public string NodeId { get; }

    private ListNodeViewModel Parent { get; }
    private ListNodeViewModel PrevNode { get; set; }
    private ListNodeViewModel NextNode { get; set; }

    private int _number;
    
    protected int Top { get; private set; }
    protected int Bottom { get; private set; }

    private bool _isExpanded;

    /// <summary>
    /// Expanding also sets Opacity to 1 and makes the node visible. Collapsing sets Opacity to 0
    /// but leaves IsVisible as it is. Either way the child panel height is recomputed, so a
    /// collapsed node reports 0.
    /// </summary>
    public bool IsExpanded
    {
        get => _isExpanded;
        set
        {
            Opacity = value ? 1 : 0;
            this.RaiseAndSetIfChanged(ref _isExpanded, value);
            if (value && !IsVisible)
            {
                IsVisible = true;
            }

            RecalcChildPanelheight();
        }
    }

    private bool _isVisible;

    public bool IsVisible
    {
        get => _isVisible;
        set => this.RaiseAndSetIfChanged(ref _isVisible, value);
    }

    /// <summary>
    /// Raised by SetHeight after the new height is stored, so handlers that read heights see the
    /// new value.
    /// </summary>
    public EventHandler HeightChanged;

    protected ListNodeViewModel(string name, string description, string nodeId, ListNodeViewModel parent, ListNodeViewModel prevNode, int number)
    {
        Name = name;
        Description = description;
        NodeId = nodeId;
        Parent = parent;
        IsVisible = parent is null;
        PrevNode = prevNode;
        _number = number;
        // Assigning through the setter runs RecalcChildPanelheight, which calls the virtual
        // GetChildren before the derived constructor body has run.
        IsExpanded = true;
    }

    public void SetNext(ListNodeViewModel nextNode)
    {
        NextNode = nextNode;
        RecalculateBorderThickness();
    }

    public void SetPrev(ListNodeViewModel prevNode)
    {
        PrevNode = prevNode;
        RecalculateBorderThickness();
    }

    /// <summary>
    /// Returns the ancestors nearest first, ending at the root. A root node gets an empty list.
    /// </summary>
    private List<ListNodeViewModel> GetRootParents()
    {
        var nextParent = Parent;
        if (nextParent is null)
        {
            return [];
        }
        var parents = new List<ListNodeViewModel> { nextParent };

        while (nextParent is not null)
        {
            nextParent = nextParent.Parent;
            if(nextParent is not null)
                parents.Add(nextParent);
        }

        return parents;
    }

    private double _opacity;

    public double Opacity
    {
        get => _opacity;
        set => this.RaiseAndSetIfChanged(ref _opacity, value);
    }

    private double _height;

    private double GetHeight()
    {
        return _height;
    }

    public void SetHeight(double height)
    {
        _height = height;
        HeightChanged?.Invoke(this, EventArgs.Empty);
    }

    protected virtual List<ListNodeViewModel> GetChildren()
    {
        return [];
    }

    double _childPanelHeight;
    
    public double ChildPanelHeight
    {
        get => _childPanelHeight;
        set => this.RaiseAndSetIfChanged(ref _childPanelHeight, value);
    }

    /// <summary>
    /// Top defaults to 1 and is cleared when there is no previous sibling, so only the first node
    /// at each level loses its top line. Bottom is 1 when the node is expanded or is the last row
    /// of the whole tree.
    /// </summary>
    protected virtual void RecalculateBorderThickness()
    {
        Top = 1;
        Bottom = 0;

        if (IsExpanded)
        {
            Bottom = 1;
        }
        if (PrevNode is null && Parent is not null)
        {
            Top = 0;
        }
        else if (PrevNode is null && Parent is null)
        {
            Top = 0;
        }

        if (IsLast())
        {
            Bottom = 1;
        }

        foreach (var child in GetChildren())
        {
            child.RecalculateBorderThickness();
        }
    }

    /// <summary>
    /// A node is last only if it and every one of its ancestors have no next sibling. For example,
    /// the final child of the final root qualifies, but the final child of a middle root does not.
    /// </summary>
    private bool IsLast()
    {
        var parents = GetRootParents();

        return parents.Any() 
            ? parents.All(p => p.NextNode is null) && NextNode is null 
            : NextNode is null;
    }
    
    protected void ChildHeightChanged(object sender, EventArgs eventArgs)
    {
        RecalcChildPanelheight();
    }

    protected void RecalcChildPanelheight()
    {
        // The null fallback covers a GetChildren override that returns null, for example during
        // construction.
        var children = GetChildren() ?? [];
        if (!children.Any() || !IsExpanded)
        {
            ChildPanelHeight = 0;
            return;
        }

        // Example: expanded children with heights 30 and 45 give a ChildPanelHeight of 75.
        ChildPanelHeight = children.Select(c => c.GetHeight()).Sum();
    }

    /// <summary>
    /// The base class only passes the width down to its children, so a node changes its own columns
    /// only by overriding this.
    /// </summary>
    internal virtual void SetValueColumnWidth(GridLength valueColumnWidth)
    {
        foreach (var children in GetChildren() ?? [])
            children.SetValueColumnWidth(valueColumnWidth);
    }
    
    internal virtual void SetMinMaxColumnWidth(GridLength minMaxColumnWidth)
    {
        foreach (var children in GetChildren() ?? [])
            children.SetMinMaxColumnWidth(minMaxColumnWidth);
    }
}
