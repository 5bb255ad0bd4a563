/*
 * Avalonia user control for one parameter that exposes two column widths as styled properties for
 * binding, and on each resize passes the height of the resized control to the ParameterViewModel
 * taken from its data context.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.ViewModels.ParameterList;

namespace ConfigurationMaster.App.UserControls.ParameterList
{
    public partial class ParameterControl : UserControl
    {
        /// <summary>
        /// Both width properties default to 1 until something sets or binds them.
        /// </summary>
        public static readonly StyledProperty<double> ValueColumnWidthProperty = AvaloniaProperty.Register<ParameterControl, double>(
            "ValueColumnWidth", 1);

        public static readonly StyledProperty<double> MinMaxColumnWidthProperty = AvaloniaProperty.Register<ParameterControl, double>(
            "MinMaxColumnWidth", 1);

        public double ValueColumnWidth
        {
            get => GetValue(ValueColumnWidthProperty);
            set => SetValue(ValueColumnWidthProperty, value);
        }

        
        public double MinMaxColumnWidth
        {
            get => GetValue(MinMaxColumnWidthProperty);
            set => SetValue(MinMaxColumnWidthProperty, value);
        }

        
        public ParameterControl()
        {
            InitializeComponent();
        }

        
        /// <summary>
        /// Height comes from the sender's bounds, not this control's, so it belongs to whichever
        /// control raised the event.
        /// </summary>
        private void Control_OnSizeChanged(object? sender, SizeChangedEventArgs e)
        {
            var bounds = GetControlBounds(sender);
            GetDataContext().SetHeight(bounds.Height);
        }


        private ParameterViewModel GetDataContext()
        {
            return this.GetDataContext<ParameterViewModel>();
        }

        
        /// <summary>
        /// A sender that is not a Control yields the default Rect, so the view model then receives
        /// a height of 0.
        /// </summary>
        private static Rect GetControlBounds(object? control) => 
            (control as Control)?.Bounds ?? default;
    }
}
