/*
 * Drives a vertical valve position bar. Update reads the new position as a whole-number
 * percentage, sets ValueInPercent at once, and starts a DispatcherTimer that steps the label text
 * toward that value. Each assignment to ValueInPercent or ControlHeight reruns RecalcScale, which
 * derives ScaleHeight, the label's top offset, its text color and the tooltip. ControlHeight
 * starts at 0, so the scale has no size until SetHeight passes the real canvas height.
 */
using Avalonia.Media;
using ConfigurationMaster.App.Constants;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.Model.Communication.Values;
using ReactiveUI;
using System;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.Manipulation
{
    class ValvePositionProgressBarViewModel : ViewModelBase
    {
        private double _valueInPercent = 0;
        private double _controlHeight = 0;
        private double _scaleHeight = 0;
        private double _labelTop = 0;
        /// <summary>
        /// Private, so only Update changes it. The setter reruns RecalcScale on every assignment,
        /// even when RaiseAndSetIfChanged finds no change.
        /// </summary>
        private double ValueInPercent {
            get => _valueInPercent;
            set
            {
                this.RaiseAndSetIfChanged(ref _valueInPercent, value);
                RecalcScale();
            }
        }
        public double CanvasWidth { get => _canvasWidth; set => this.RaiseAndSetIfChanged(ref _canvasWidth, value); }
        public double ControlHeight
        {
            get => _controlHeight;
            // A new height moves both the scale edge and the label, so the scale is recalculated
            // here as well.
            set
            {
                this.RaiseAndSetIfChanged(ref _controlHeight, value);
                RecalcScale();
            }
        }
        public double ControlWidth { get; } = 40;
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
        private double _canvasWidth = 40;
        private string _labelText = string.Empty;
        IBrush _textColor;
        public IBrush TextColor
        {
            get => _textColor;
            set => this.RaiseAndSetIfChanged(ref _textColor, value);
        }
        private string _toolTip = string.Empty;
        public string ToolTip {
            get => _toolTip;
            set => this.RaiseAndSetIfChanged(ref _toolTip, value);
        }

        internal ValvePositionProgressBarViewModel(ValueModelBase valvePositionParamValue)
        {
            _textColor = InputConstatnts.BlackBrush;
            TextColor = InputConstatnts.BlackBrush;
            // Leaves a 2-unit margin: 40 - 2 = 38.
            CanvasWidth = ControlWidth - 2;
            // ValueInPercent is still 0 here, so the first Update animates the label up from 0.
            Update(valvePositionParamValue);
        }
        private void RecalcScale()
        {
            ToolTip = $"{Localization.Parameter.CurrentValue}: {ValueInPercent}%";
            // ScaleHeight shrinks as the percentage grows. A height of 200 at 25% gives 200 - 50 =
            // 150, and at 100% it gives 0.
            ScaleHeight = ControlHeight - (ControlHeight * (ValueInPercent / 100));
            
            // The label sits 23 units above the scale edge. At height 200 and 95% the edge is at
            // 10, which gives -13, so the branch below puts the label at 10 and switches it to
            // white text.
            LabelTop = ScaleHeight - 23;
            TextColor = InputConstatnts.BlackBrush;
            if (LabelTop < 0)
            {
                LabelTop = ScaleHeight;
                TextColor = InputConstatnts.WhiteBrush;
            }
        }
        internal void Update(ValueModelBase valvePositionParamValue)
        {
            // Ten steps at 20 ms each, so a rise takes about 200 ms.
            double updatetimeRatio = 10;
            double oldVal = ValueInPercent;
            ulong newVal = valvePositionParamValue.GetUlongValue();
            // When the value falls or stays the same, step is zero or negative. The first tick
            // then already meets the stop condition, and the label jumps straight to the final
            // value.
            double dif = newVal - oldVal;
            double step = dif / updatetimeRatio;
            // Each call creates its own timer and its own curVal, so a second Update started
            // during an animation runs alongside the first.
            var timer = new Avalonia.Threading.DispatcherTimer { Interval = TimeSpan.FromMilliseconds(20) };
            double curVal = oldVal;
            timer.Tick += delegate (object _, EventArgs _)
            {
                curVal = curVal + step;
                LabelText = $"{Math.Round(curVal, 1)}%";
                // Labels longer than three characters drop the percent sign: "50%" stays, "12.5%"
                // becomes "12.5" and "100%" becomes "100".
                if(LabelText.Length > 3)
                {
                    LabelText = $"{Math.Round(curVal, 1)}";
                }
                // Steps may overshoot the target, so the final text is always rebuilt from the
                // exact integer newVal with a percent sign.
                if (curVal >= newVal)
                {
                    timer.Stop();
                    LabelText = $"{newVal}%";
                }
            };
            // The scale jumps to the new value immediately; only the label text is animated.
            ValueInPercent = newVal;
            timer.Start();
        }
        public void SetHeight(double canvasHeight)
        {
            ControlHeight = canvasHeight;
        }
    }
}
