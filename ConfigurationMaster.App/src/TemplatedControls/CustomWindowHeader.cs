/*
 * A templated title bar for a window. It exposes the caption, height, button visibility and close
 * command as styled properties. In OnApplyTemplate it wires the minimize and maximize buttons
 * directly to the WindowState of the Window property, so Window must be set before either button
 * is clicked. The ShowBottomBorder flag is applied to three template borders when the template is
 * applied and again whenever the property changes.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using System.Windows.Input;

namespace ConfigurationMaster.App.TemplatedControls;

public class CustomWindowHeader : TemplatedControl
{
    public static readonly StyledProperty<string> CaptionProperty =
        AvaloniaProperty.Register<CustomWindowHeader, string>(
            nameof(Caption));

    public static readonly StyledProperty<bool> ShowBottomBorderProperty =
        AvaloniaProperty.Register<CustomWindowHeader, bool>(
            nameof(ShowBottomBorder));

    /// <summary>
    /// The header is 35 units high by default.
    /// </summary>
    public static readonly StyledProperty<double> HeaderHeightProperty =
        AvaloniaProperty.Register<CustomWindowHeader, double>(
            nameof(HeaderHeight), 35);

    public static readonly StyledProperty<Window> WindowProperty =
        AvaloniaProperty.Register<CustomWindowHeader, Window>(
            nameof(Window));

    public static readonly StyledProperty<bool> ShowMaximizeButtonProperty =
        AvaloniaProperty.Register<CustomWindowHeader, bool>(
            nameof(ShowMaximizeButton), true);

    public static readonly StyledProperty<bool> ShowMinimizeButtonProperty =
        AvaloniaProperty.Register<CustomWindowHeader, bool>(
            nameof(ShowMinimizeButton), true);

    public static readonly StyledProperty<bool> ShowCloseButtonProperty =
        AvaloniaProperty.Register<CustomWindowHeader, bool>(
            nameof(ShowCloseButton), true);

    public static readonly StyledProperty<ICommand> CloseCommandProperty =
        AvaloniaProperty.Register<CustomWindowHeader, ICommand>(
            nameof(CloseCommand));

    /// <summary>
    /// These are the template parts found in OnApplyTemplate; ApplyBorder tolerates them being null
    /// if ShowBottomBorder changes before the template exists.
    /// </summary>
    private Border _imageBlock;
    private Border _captionBlock;
    private Border _buttonsBlock;
    private Grid _headerContainer;

    public string Caption
    {
        get => GetValue(CaptionProperty);
        set => SetValue(CaptionProperty, value);
    }

    public bool ShowBottomBorder
    {
        get => GetValue(ShowBottomBorderProperty);
        set => SetValue(ShowBottomBorderProperty, value);
    }

    public double HeaderHeight
    {
        get => GetValue(HeaderHeightProperty);
        set => SetValue(HeaderHeightProperty, value);
    }

    public Window Window
    {
        get => GetValue(WindowProperty);
        set => SetValue(WindowProperty, value);
    }

    public bool ShowMaximizeButton
    {
        get => GetValue(ShowMaximizeButtonProperty);
        set => SetValue(ShowMaximizeButtonProperty, value);
    }

    public bool ShowMinimizeButton
    {
        get => GetValue(ShowMinimizeButtonProperty);
        set => SetValue(ShowMinimizeButtonProperty, value);
    }

    public bool ShowCloseButton
    {
        get => GetValue(ShowCloseButtonProperty);
        set => SetValue(ShowCloseButtonProperty, value);
    }

    public ICommand CloseCommand
    {
        get => GetValue(CloseCommandProperty);
        set => SetValue(CloseCommandProperty, value);
    }

    protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
    {
        // A missing part is replaced by a detached new control, so later code works on it without
        // any effect on screen.
        _imageBlock = GetBorder("imageBlock", e);
        _captionBlock = GetBorder("captionBlock", e);
        _buttonsBlock = GetBorder("buttonsBlock", e);
        _headerContainer = e.NameScope.Find<Grid>("headerContainer") ?? new Grid();
        ApplyBorder(ShowBottomBorder);

        var normalMargin = new Thickness(0, 0, 0, 0);
        // A maximized window gets a top margin of 10 units on the header content, while the normal
        // state has none.
        var maximizeMargin = new Thickness(0, 10, 0, 0);
        _headerContainer.Margin = normalMargin;

        var maximizeButtonElement = GetButton("MaximizeButton", e);
        // The icons are looked up on each click. The maximized state shows minimizeImage and hides
        // maximizeImage, and the normal state does the reverse.
        maximizeButtonElement.Click += (_, _) =>
        {
            var minimizeImg = e.NameScope.Find<Image>("minimizeImage") ?? new Image();
            var maximizeImg = e.NameScope.Find<Image>("maximizeImage") ?? new Image();
            // A minimized or full-screen window matches neither branch, so a click in that state
            // does nothing.
            if (Window.WindowState == WindowState.Maximized)
            {
                Window.WindowState = WindowState.Normal;
                _headerContainer.Margin = normalMargin;
                minimizeImg.IsVisible = false;
                maximizeImg.IsVisible = true;
            }
            else if (Window.WindowState == WindowState.Normal)
            {
                Window.WindowState = WindowState.Maximized;
                _headerContainer.Margin = maximizeMargin;
                minimizeImg.IsVisible = true;
                maximizeImg.IsVisible = false;
            }
        };

        // Minimize only changes the window state and leaves the icons and the margin as they were.
        var minimizeButtonElement = GetButton("MinimizeButton", e);
        minimizeButtonElement.Click += (_, _)
            =>
        {
            Window.WindowState = WindowState.Minimized;
        };

        base.OnApplyTemplate(e);
    }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        if (change.Property == ShowBottomBorderProperty)
        {
            // A null new value counts as false, so clearing the property removes the borders.
            var showBorder = change.NewValue != null && (bool)change.NewValue;
            ApplyBorder(showBorder);
        }

        base.OnPropertyChanged(change);
    }

    private void SetBorderThicknessByName(Border border, Thickness thickness)
    {
        if (border != null)
            border.BorderThickness = thickness;
    }

    private Border GetBorder(string name, TemplateAppliedEventArgs e)
    {
        return e.NameScope.Find<Border>(name) ?? new Border();
    }

    private Button GetButton(string name, TemplateAppliedEventArgs e)
    {
        return e.NameScope.Find<Button>(name) ?? new Button();
    }

    private void ApplyBorder(bool showBorder)
    {
        // Only the bottom edge gets a line: true gives Thickness(0, 0, 0, 1), and false gives all
        // zeros.
        var border = showBorder ? 1 : 0;
        var thickness = new Thickness(0, 0, 0, border);
        SetBorderThicknessByName(_imageBlock, thickness);
        SetBorderThicknessByName(_captionBlock, thickness);
        SetBorderThicknessByName(_buttonsBlock, thickness);
    }
}
