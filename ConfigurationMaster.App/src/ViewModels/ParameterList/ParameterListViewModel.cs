/*
 * Wraps the top-level nodes in an unnamed root group and sizes the value and min/max columns from
 * the panel width. SetPanelWidth stores a positive width, and the PanelWidth setter derives both
 * column widths. Each column setter pushes a changed width down through the root group.
 */
using System;
using System.Collections.Generic;
using Avalonia.Controls;
using ReactiveUI;

namespace ConfigurationMaster.App.ViewModels.ParameterList;

internal class ParameterListViewModel : ViewModelBase
{
    /// <summary>
    /// Each column gets this percentage of the panel width; a width of 500 gives 500 * 0.16 = 80
    /// for both columns.
    /// </summary>
    private const int ValueColumnPercent = 16;
    private const int MinMaxColumnPercent = 16;
    public ParameterGroupViewModel Group { get; }
    private double _panelWidth;
    private bool _isEmpty;
    private GridLength _valueColumnWidth;
    private GridLength _minMaxColumnWidth;

    private double PanelWidth
    {
        get => _panelWidth;
        set
        {
            this.RaiseAndSetIfChanged(ref _panelWidth, value);
            ValueColumnWidth = new GridLength(_panelWidth * ((double)ValueColumnPercent / 100));
            MinMaxColumnWidth = new GridLength(_panelWidth * ((double)MinMaxColumnPercent / 100));
        }
    }

    internal bool IsEmpty
    {
        get => _isEmpty;
        private set => this.RaiseAndSetIfChanged(ref _isEmpty, value);
    }

    public void SetPanelWidth(double value)
    {
        // Zero or negative widths are ignored, so the columns keep their last size.
        if (value <= 0) return;
        PanelWidth = value;
    }

    public GridLength ValueColumnWidth
    {
        get => _valueColumnWidth;
        private set
        {
            // Compared before assignment because RaiseAndSetIfChanged overwrites the field; the
            // group is only called when the width really changed.
            var hadChanges = _valueColumnWidth != value;
            this.RaiseAndSetIfChanged(ref _valueColumnWidth, value);
            if (hadChanges) Group.SetValueColumnWidth(value);
        }
    }

    public GridLength MinMaxColumnWidth
    {
        get => _minMaxColumnWidth;
        private set
        {
            var hadChanges = _minMaxColumnWidth != value;
            this.RaiseAndSetIfChanged(ref _minMaxColumnWidth, value);
            if (hadChanges) Group.SetMinMaxColumnWidth(value);
        }
    }

    internal ParameterListViewModel(List<ListNodeViewModel> nodes)
    {
        var rootGroup = new ParameterGroupViewModel(string.Empty, string.Empty, Guid.NewGuid(), null, null, 0);
        // Nodes are added one at a time so each gets the group's height hook; the root has no
        // parent, no previous node and number 0.
        foreach (var node in nodes) rootGroup.Add(node);
        Group = rootGroup;
        // Computed once here; nodes added to the group later do not update it.
        IsEmpty = rootGroup.Children.Count == 0;
    }

    public HashSet<Guid> GetParameterIds()
    {
        return Group.GetParameterIds();
    }

    public List<ParameterViewModel> GetChangedParameters()
    {
        return Group.GetChangedParameters();
    }
}
