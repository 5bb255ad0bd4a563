/*
 * Backs one row of the parameter table: the input view model, a name with its unit appended, and
 * bindable visual state. Setting TopBorder or BottomBorder rebuilds both cell thicknesses from the
 * current top and bottom values. ShowLoader and HideLoader toggle a loader overlay through its
 * opacity.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using ConfigurationMaster.App.Constants;
using ConfigurationMaster.App.ViewModels.Inputs;
using ReactiveUI;

namespace ConfigurationMaster.App.ViewModels.ParameterTable;

internal class ParameterTableItemViewModel : ViewModelBase
{
    private GridLength _valueColumnWidth;
    private double _loaderOpacity;
    private Thickness _nameBorderThickness;
    private Thickness _valueBorderThickness;
    private int _topBorder;
    private int _bottomBorder;
    private IBrush _backgroundColor;
    private double _opacity;
    /// <summary>
    /// Value editor for the row; the table enables, disables and fills it through this property.
    /// </summary>
    public InputViewModelBase ParameterValue { get; }
    public Guid ParameterId { get; }

    internal string ParameterName { get; }
    internal string ParameterDescription { get; }

    internal ParameterTableItemViewModel(
        Guid parameterId,
        string parameterName,
        string parameterDescription,
        InputViewModelBase parameterValue,
        string uom
    )
    {
        ParameterId = parameterId;
        ParameterValue = parameterValue;
        ParameterName = parameterName;

        // Example: name "Pressure" with unit "bar" becomes "Pressure, bar". A null or whitespace
        // unit leaves the name unchanged.
        if (!string.IsNullOrWhiteSpace(uom))
            ParameterName += ", " + uom;

        ParameterDescription = parameterDescription;
        _backgroundColor = InputConstatnts.InputBackground;
        BackgroundColor = InputConstatnts.InputBackground;
        // Rows start fully opaque.
        Opacity = 1;
    }

    internal void ShowLoader()
    {
        // 0.5 shows the loader half transparent; HideLoader sets 0 to hide it.
        LoaderOpacity = 0.5;
    }

    internal void HideLoader()
    {
        LoaderOpacity = 0;
    }

    public GridLength ValueColumnWidth
    {
        get => _valueColumnWidth;
        set => this.RaiseAndSetIfChanged(ref _valueColumnWidth, value);
    }

    public double LoaderOpacity
    {
        get => _loaderOpacity;
        set => this.RaiseAndSetIfChanged(ref _loaderOpacity, value);
    }

    public Thickness NameBorderThickness
    {
        get => _nameBorderThickness;
        set => this.RaiseAndSetIfChanged(ref _nameBorderThickness, value);
    }

    public Thickness ValueBorderThickness
    {
        get => _valueBorderThickness;
        set => this.RaiseAndSetIfChanged(ref _valueBorderThickness, value);
    }

    /// <summary>
    /// Thickness takes left, top, right and bottom. The name cell keeps a left edge and no right
    /// edge, while the value cell has both, so adjacent cells share a single line. The bottom edge
    /// comes from the current BottomBorder, so setting top then bottom applies both.
    /// </summary>
    public int TopBorder
    {
        get => _topBorder;
        set
        {
            this.RaiseAndSetIfChanged(ref _topBorder, value);
            NameBorderThickness = new Thickness(1, value, 0, BottomBorder);
            ValueBorderThickness = new Thickness(1, value, 1, BottomBorder);
        }
    }

    public int BottomBorder
    {
        get => _bottomBorder;
        set
        {
            // Mirrors TopBorder, reusing the current top value.
            this.RaiseAndSetIfChanged(ref _bottomBorder, value);
            NameBorderThickness = new Thickness(1, TopBorder, 0, value);
            ValueBorderThickness = new Thickness(1, TopBorder, 1, value);
        }
    }

    public IBrush BackgroundColor
    {
        get => _backgroundColor;
        set => this.RaiseAndSetIfChanged(ref _backgroundColor, value);
    }

    public double Opacity
    {
        get => _opacity;
        set => this.RaiseAndSetIfChanged(ref _opacity, value);
    }
}
