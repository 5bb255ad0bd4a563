/*
 * Drives a vertical fill bar that shows a valve position as a percentage. The bar height comes
 * from the view through SetHeight, and the percentage comes from a value model through Update.
 * Changing either one recomputes the fill top, the label position, the label colour and the
 * tooltip. Update sets the fill to the new value at once, and a timer steps the label text from
 * the old percentage toward the new one in ten 20 ms ticks.
 */
using Avalonia.Media;
using Avalonia.Threading;
using ConfigurationMaster.App.Constants;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.Localization;
using ConfigurationMaster.Model.Communication.Values;
using ReactiveUI;
using System;
using static System.Math;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.Manipulation;

internal class ValvePositionProgressBarViewModel : ViewModelBase
{
    public double ControlWidth { get; } = 40;

    private double _valueInPercent = 0;
    private double _canvasWidth = 40;
    private double _controlHeight = 0;
    private double _scaleHeight = 0;
    private double _labelTop = 0;
    private string _labelText = string.Empty;
    private IBrush _textColor; 
    private string _toolTip = string.Empty;

    private double ValueInPercent
    {
        get => _valueInPercent;
        set
        {
           this.RaiseAndSetIfChanged(ref _valueInPercent, value);
           RecalcScale();
        }
    }

    public double CanvasWidth
    {
        get => _canvasWidth;
        set => this.RaiseAndSetIfChanged(ref _canvasWidth, value);
    }

    public double ControlHeight
    {
        get => _controlHeight;
        set
        {
            this.RaiseAndSetIfChanged(ref _controlHeight, value);
            RecalcScale();
        }
    }

    public double ScaleHeight
    {
        get => _scaleHeight;
        set => this.RaiseAndSetIfChanged(ref _scaleHeight, value);
    }

    public string LabelText
    {
        get => _labelText;
        set => this.RaiseAndSetIfChanged(ref _labelText, value);
    }

    public double LabelTop
    {
        get => _labelTop;
        set => this.RaiseAndSetIfChanged(ref _labelTop, value);
    }
    public IBrush TextColor
    {
        get => _textColor;
        set => this.RaiseAndSetIfChanged(ref _textColor, value);
    }

    public string ToolTip
    {
        get => _toolTip;
        set => this.RaiseAndSetIfChanged(ref _toolTip, value);
    }

    internal ValvePositionProgressBarViewModel(ValueModelBase valvePositionParamValue)
    {
        _textColor = InputConstatnts.BlackBrush;
        TextColor = InputConstatnts.BlackBrush;

        // Leaves the canvas two units narrower than the fixed control width, so 40 gives 38.
        CanvasWidth = ControlWidth - 2;

        Update(valvePositionParamValue);
    }

    private void RecalcScale()
    {
        ToolTip = $"{Parameter.CurrentValue}: {ValueInPercent}%";
        // Gives the distance from the top to the fill edge: with height 200 at 30%, 200 - 60 =
        // 140.
        ScaleHeight = ControlHeight - ControlHeight * (ValueInPercent / 100);
        // Puts the label 23 units above the fill edge, in the empty part of the bar.
        LabelTop = ScaleHeight - 23;
        TextColor = InputConstatnts.BlackBrush;

        // At a high fill the label would sit above the canvas: with height 200 at 95%, the scale
        // is 10 and the label would be at -13, so it moves to the fill edge and turns white to
        // show on the fill.
        if (LabelTop < 0)
        {
            LabelTop = ScaleHeight;
            TextColor = InputConstatnts.WhiteBrush;
        }
    }

    internal void Update(ValueModelBase valvePositionParamValue)
    {
        int steps = 10;
        var oldVal = ValueInPercent;
        ulong newVal = valvePositionParamValue.GetUlongValue();
        var dif = newVal - oldVal;
        // The label moves in ten equal steps: from 20 to 70 the difference is 50, so each tick
        // adds 5.
        double step = dif / steps;
        
        var timer = new DispatcherTimer
        {
            Interval = TimeSpan.FromMilliseconds(20)
        };

        double curVal = oldVal;
        timer.Tick += (_, _) =>
        {
            curVal += step;
            LabelText = $"{Round(curVal, 1)}%";

            // Drops the percent sign once the text is longer than three characters, so "12.5%"
            // becomes "12.5".
            if (LabelText.Length > 3)
            {
                LabelText = $"{Round(curVal, 1)}";
            }

            // Stops when the running value reaches or passes the target, then shows the exact
            // whole-number target with its sign.
            if (curVal >= newVal) 
            {
                timer.Stop();
                LabelText = $"{newVal}%";
            }
        };

        // The bar itself moves to the target at once, before the first tick; only the label text
        // is animated.
        ValueInPercent = newVal;
        timer.Start();
    }

    public void SetHeight(double canvasHeight)
    {
        ControlHeight = canvasHeight;
    }
}
