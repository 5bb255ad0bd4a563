/*
 * One row of a parameter table. It holds the parameter's id, display name with the unit appended,
 * description and input view model. It also holds bindable layout state that the table sets: value
 * column width, border thicknesses, loader opacity, background and opacity. Setting TopBorder or
 * BottomBorder rebuilds both Thickness properties from the two values, so the name and value cells
 * stay consistent.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using ConfigurationMaster.App.Constants;
using ConfigurationMaster.App.ViewModels.Inputs;
using ReactiveUI;

namespace ConfigurationMaster.App.ViewModels.ParameterTable;

internal class ParameterTableItemViewModel : ViewModelBase
{
    public InputViewModelBase ParameterValue { get; }
    public Guid ParameterId { get; }
    internal string ParameterName { get; }
    internal string ParameterDescription { get; }

    private GridLength _valueColumnWidth;
    public GridLength ValueColumnWidth
    {
        get => _valueColumnWidth;
        set => this.RaiseAndSetIfChanged(ref _valueColumnWidth, value);
    }

    private double _loaderOpacity;

    public double LoaderOpacity
    {
        get => _loaderOpacity;
        set => this.RaiseAndSetIfChanged(ref _loaderOpacity, value);
    }

    internal ParameterTableItemViewModel(Guid parameterId, string parameterName, string parameterDescription,
        InputViewModelBase parameterValue, string uom)
    {
        ParameterId = parameterId;
        ParameterValue = parameterValue;
        ParameterName = parameterName;
        // Example: name "Pressure" with uom "bar" becomes "Pressure, bar"; a blank uom leaves the
        // name unchanged.
        if (!string.IsNullOrWhiteSpace(uom))
            ParameterName += $", {uom}";
        ParameterDescription = parameterDescription;
        _backgroundColor = InputConstatnts.InputBackground;
        BackgroundColor = InputConstatnts.InputBackground;
        // Rows start fully opaque, while LoaderOpacity keeps its default of 0, so the loader
        // starts hidden.
        Opacity = 1;
    }

    private Thickness _nameBorderThickness;
    private Thickness _valueBorderThickness;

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

    private int _topBorder;
    private int _bottomBorder;

    public int TopBorder
    {
        get => _topBorder;
        set
        {
            this.RaiseAndSetIfChanged(ref _topBorder, value);
            // The name cell has a right edge of 0 and the value cell a right edge of 1, so the
            // value cell's left edge draws the divider. With top 1 and bottom 1 this gives name
            // (1,1,0,1) and value (1,1,1,1). Both thicknesses are rebuilt even when the value did
            // not change.
            NameBorderThickness = new Thickness(1, value, 0, BottomBorder);
            ValueBorderThickness = new Thickness(1, value, 1, BottomBorder);
        }
    }

    public int BottomBorder
    {
        get => _bottomBorder;
        set
        {
            this.RaiseAndSetIfChanged(ref _bottomBorder, value);
            NameBorderThickness = new Thickness(1, TopBorder, 0, value);
            ValueBorderThickness = new Thickness(1, TopBorder, 1, value);
        }
    }

    internal void ShowLoader()
    {
        // A half-transparent loader; HideLoader returns it to 0.
        LoaderOpacity = 0.5;
    }

    internal void HideLoader()
    {
        LoaderOpacity = 0;
    }

    private IBrush? _backgroundColor;

    public IBrush? BackgroundColor
    {
        get => _backgroundColor;
        set => this.RaiseAndSetIfChanged(ref _backgroundColor, value);
    }

    private double _opacity;

    public double Opacity
    {
        get => _opacity;
        set => this.RaiseAndSetIfChanged(ref _opacity, value);
    }
}
