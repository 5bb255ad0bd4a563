/*
 * A templated button whose text can be swapped for a loading indicator by setting ShowLoader.
 * OnApplyTemplate looks up the ButtonText and ButtonLoader template parts and attaches one handler
 * to each timer. OnPropertyChanged routes ShowLoader changes to OnLoaderChanged, which fades the
 * visible part out at once and starts a 100 ms timer. That timer's tick then hides the faded part
 * and shows the other. The remaining styled properties only carry values for the template to bind
 * to.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Threading;
using ConfigurationMaster.App.Extensions;
using System;
using System.Windows.Input;
using ConfigurationMaster.App.Constants;

namespace ConfigurationMaster.App.TemplatedControls;

public class CustomButton : TemplatedControl
{
    /// <summary>
    /// A button that sets no background uses the shared default brush from
    /// InputConstatnts.DefaultButtonBackground.
    /// </summary>
    public static readonly StyledProperty<IBrush> BackgroundColorProperty =
        AvaloniaProperty.Register<CustomButton, IBrush>(
            nameof(BackgroundColor),
            InputConstatnts.DefaultButtonBackground);

    public static readonly StyledProperty<bool> ShowLoaderProperty =
        AvaloniaProperty.Register<CustomButton, bool>(
            nameof(ShowLoader),
            false);

    public static readonly StyledProperty<string?> TooltipProperty =
        AvaloniaProperty.Register<CustomButton, string?>(nameof(Tooltip));

    public static readonly StyledProperty<string> TextProperty =
        AvaloniaProperty.Register<CustomButton, string>(nameof(Text));

    public static readonly StyledProperty<bool> IsButtonEnabledProperty =
        AvaloniaProperty.Register<CustomButton, bool>(
            nameof(IsButtonEnabled),
            true);

    /// <summary>
    /// The default size is 100 by 50 unless a width or height is set.
    /// </summary>
    public static readonly StyledProperty<int> ButtonWidthProperty =
        AvaloniaProperty.Register<CustomButton, int>(
            nameof(ButtonWidth),
            100);

    public static readonly StyledProperty<int> ButtonHeightProperty =
        AvaloniaProperty.Register<CustomButton, int>(
            nameof(ButtonHeight),
            50);

    public static readonly StyledProperty<ICommand> CommandProperty =
        AvaloniaProperty.Register<CustomButton, ICommand>(nameof(Command));

    /// <summary>
    /// Both fields stay null until the template is applied, and OnLoaderChanged ignores ShowLoader
    /// changes made before that.
    /// </summary>
    private Control _loader;
    private TextBlock _textBlock;

    /// <summary>
    /// Each timer delays the visibility switch by one 100 ms tick after the opacity change, and its
    /// handler stops the timer so it fires only once per start.
    /// </summary>
    private readonly DispatcherTimer _hideTextTimer = new()
    {
        Interval = TimeSpan.FromMilliseconds(100),
    };

    private readonly DispatcherTimer _showTextTimer = new()
    {
        Interval = TimeSpan.FromMilliseconds(100),
    };

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        if (change.Property == ShowLoaderProperty)
        {
            OnLoaderChanged(change);
        }

        base.OnPropertyChanged(change);
    }

    protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
    {
        base.OnApplyTemplate(e);
        // A missing template part is replaced by a detached new control, so later code can set its
        // properties without null checks, though nothing on screen changes.
        _loader = e.NameScope.Find<Control>("ButtonLoader") ?? new Control();
        // Applying the template always starts from a hidden loader and a visible text, whatever
        // ShowLoader currently holds.
        _loader.Opacity = 0;
        _loader.IsVisible = false;

        _textBlock = e.NameScope.Find<TextBlock>("ButtonText") ?? new TextBlock();
        _textBlock.Opacity = 1;
        _textBlock.IsVisible = true;

        _hideTextTimer
            .Tick += (_, _)
            =>
            {
                // This tick shows the loader: the text, already at opacity 0, is hidden, and the
                // loader is made visible and opaque.
                _loader.IsVisible = true;
                _textBlock.Opacity = 0;
                _textBlock.IsVisible = false;
                _loader.Opacity = 1;

                _hideTextTimer
                .Stop();
            };

        _showTextTimer
            .Tick += (_, _)
            =>
            {
                // This tick hides the loader and mirrors the one above; the loader is already at
                // opacity 0 when it runs.
                _textBlock.IsVisible = true;
                _loader.Opacity = 0;
                _loader.IsVisible = false;
                _textBlock.Opacity = 1;

                _showTextTimer
                    .Stop();
            };
    }

    private void OnLoaderChanged(AvaloniaPropertyChangedEventArgs change)
    {
        if (!change.IsPropertyChanged())
        {
            return;
        }

        if (_loader == null || _textBlock == null)
        {
            return;
        }

        // Only real transitions act. For example, old false and new true sets the text opacity to
        // 0 now and shows the loader 100 ms later.
        var showLoader = change.NewValue is true && change.OldValue is false;
        var hideLoader = change.NewValue is false && change.OldValue is true;

        if (showLoader)
        {
            _textBlock
                .Opacity = 0;
            _hideTextTimer
                .Start();
        }
        else if (hideLoader)
        {
            _loader
                .Opacity = 0;
            _showTextTimer
                .Start();
        }
    }

    public IBrush BackgroundColor
    {
        get => GetValue(BackgroundColorProperty);
        set => SetValue(BackgroundColorProperty, value);
    }

    public bool ShowLoader
    {
        get => GetValue(ShowLoaderProperty);
        set => SetValue(ShowLoaderProperty, value);
    }

    public string? Tooltip
    {
        get => GetValue(TooltipProperty);
        set => SetValue(TooltipProperty, value);
    }

    public string Text
    {
        get => GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public bool IsButtonEnabled
    {
        get => GetValue(IsButtonEnabledProperty);
        set => SetValue(IsButtonEnabledProperty, value);
    }

    public int ButtonWidth
    {
        get => GetValue(ButtonWidthProperty);
        set => SetValue(ButtonWidthProperty, value);
    }

    public int ButtonHeight
    {
        get => GetValue(ButtonHeightProperty);
        set => SetValue(ButtonHeightProperty, value);
    }

    public ICommand Command
    {
        get => GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }
}
