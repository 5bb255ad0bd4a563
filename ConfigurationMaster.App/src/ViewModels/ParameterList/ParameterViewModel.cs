/*
 * Represents one parameter row that links an input view model to a model Parameter in both
 * directions. Edits raised by the input are written to the parameter, and then logic runs for
 * every step under the parent of the parameter's step. Changes reported by the parameter update
 * the enabled state and push the new value back into the input. The row also holds its border
 * thicknesses and the column widths passed down from the list.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using ConfigurationMaster.App.Constants;
using ConfigurationMaster.App.Models.EventArgs;
using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.Model;
using ConfigurationMaster.Model.Communication;
using ReactiveUI;
using Parameter = ConfigurationMaster.Model.Parameter;

namespace ConfigurationMaster.App.ViewModels.ParameterList;

[System.Diagnostics.DebuggerDisplay("{RootParameter.Id} - {RootParameter.ComName}")]
internal class ParameterViewModel : ListNodeViewModel
{
    private readonly ElementType _type;
    private readonly WizardRoot? _root;
    public readonly Parameter? RootParameter;
    internal Guid ParameterId { get; }
    private Thickness _nameBorderThickness;
    private Thickness _valBorderThickness;
    private Thickness _minMaxBorderThickness;
    private GridLength _valueColumnWidth;
    private GridLength _minMaxColumnWidth;

    public event EventHandler<ParameterUpdatedEventArgs>? ParameterUpdated;

    public Thickness NameBorderThickness
    {
        get => _nameBorderThickness;
        set => this.RaiseAndSetIfChanged(ref _nameBorderThickness, value);
    }

    public Thickness ValBorderThickness
    {
        get => _valBorderThickness;
        set => this.RaiseAndSetIfChanged(ref _valBorderThickness, value);
    }

    public Thickness MinMaxBorderThickness
    {
        get => _minMaxBorderThickness;
        set => this.RaiseAndSetIfChanged(ref _minMaxBorderThickness, value);
    }

    public GridLength ValueColumnWidth
    {
        get => _valueColumnWidth;
        private set => this.RaiseAndSetIfChanged(ref _valueColumnWidth, value);
    }

    public GridLength MinMaxColumnWidth
    {
        get => _minMaxColumnWidth;
        private set => this.RaiseAndSetIfChanged(ref _minMaxColumnWidth, value);
    }

    public bool IsEnabled
    {
        get => _isEnabled;
        private set
        {
            // The input's editability is set on every assignment, before the change check, so it
            // follows IsEnabled even when the value is unchanged.
            ParameterValue.IsEditable = value;
            this.RaiseAndSetIfChanged(ref _isEnabled, value);
        }
    }

    private bool _isEnabled = true;

    public Tabs.TabContent.TabContentViewModelBase Tab { get; }

    public InputViewModelBase ParameterValue { get; }
    internal ParameterMinMaxValueViewModel MinMaxValueViewModel { get; }

    public ParameterViewModel(Tabs.TabContent.TabContentViewModelBase tab, WizardRoot? root,
        Parameter parameter, Guid id, string name, string description, string uid, ListNodeViewModel? parent,
        ListNodeViewModel? prevNode, int number, EventHandler<ParameterUpdatedEventArgs>? parameterUpdated,
        ElementType type, ParameterMinMaxValueViewModel parameterMinMaxValueViewModel, InputViewModelBase parameterValue) : base(name,
        description, uid, parent, prevNode, number)
    {
        Tab = tab;
        ParameterValue = parameterValue;
        MinMaxValueViewModel = parameterMinMaxValueViewModel;
        _type = type;
        _root = root;
        RootParameter = parameter;
        if (RootParameter != null) RootParameter.OnParameterChanged += OnRootParameterChanged;

        ParameterId = id;
        RecalculateBorderThickness();
        ParameterUpdated = parameterUpdated;
        // Subscribed last, once all fields are set, so the handler always finds a complete row.
        ParameterValue.ValueChanged += ValueChanged;
    }

    /// <summary>
    /// Writes the new invariant-culture string to the parameter with false as the second argument,
    /// then runs _root's logic for each sibling step; with no root only the value is written.
    /// </summary>
    private void ValueChanged(object? sender, ValueChangedEventArgs e)
    {
        if (RootParameter == null) return;
        RootParameter.SetValue(e.NewValueAsString, false);

        foreach (var step in RootParameter.Step.Parent.Steps) _root?.ExecuteLogic(step);
    }

    private void OnRootParameterChanged(object? sender, ParameterChangedEventArgs e)
    {
        // Detached while the parameter's value is pushed into the input, so the SetValue below
        // does not feed back into the parameter and rerun step logic; reattached at the end.
        ParameterValue.ValueChanged -= ValueChanged;
        var parameter = (Parameter)sender!;
        // Follows parameter.IsActive on every notification, whether or not the value changed.
        IsEnabled = parameter.IsActive;
        if (e.ValueChanged && parameter.Value != null)
        {
            // A selected option takes precedence over the raw value; its Value is passed as a
            // string.
            if (parameter.SelectedOption != null)
                ParameterValue.SetValue(parameter.SelectedOption.Value.ToString());
            else if (parameter.Value != null) ParameterValue.SetValue(parameter.Value);
        }

        ParameterValue.ValueChanged += ValueChanged;
    }

    /// <summary>
    /// Only the min/max cell has a right border, so adjacent cells in the row do not draw two lines
    /// between them.
    /// </summary>
    protected sealed override void RecalculateBorderThickness()
    {
        base.RecalculateBorderThickness();
        NameBorderThickness = new Thickness(1, Top, 0, Bottom);
        ValBorderThickness = new Thickness(1, Top, 0, Bottom);
        MinMaxBorderThickness = new Thickness(1, Top, 1, Bottom);
    }

    internal override void SetValueColumnWidth(GridLength valueColumnWidth)
    {
        ValueColumnWidth = valueColumnWidth;
    }

    internal override void SetMinMaxColumnWidth(GridLength minMaxColumnWidth)
    {
        // The min/max width is floored, so 80.6 becomes 80, while the value width is taken as is.
        MinMaxColumnWidth = new GridLength(Math.Floor(minMaxColumnWidth.Value));
    }

    /// <summary>
    /// Delegates to the input's IsChanged; ParameterGroupViewModel.GetChangedParameters filters
    /// rows with it.
    /// </summary>
    internal bool ValueChanged()
    {
        return ParameterValue.IsChanged();
    }

    internal ElementType GetParameterType()
    {
        return _type;
    }
}
