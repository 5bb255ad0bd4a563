/*
 * A templated expand toggle that carries two styled properties for its template: IsExpanded, false
 * by default, and ExpandCommand. It has no logic of its own, so the template decides how the flag
 * is shown and when the command runs.
 */
using Avalonia;
using Avalonia.Controls.Primitives;
using System.Windows.Input;

namespace ConfigurationMaster.App.TemplatedControls;

public class ExpandButtonControl : TemplatedControl
{
    public static readonly StyledProperty<bool> IsExpandedProperty =
        AvaloniaProperty.Register<ExpandButtonControl, bool>(
            nameof(IsExpanded), false);

    public static readonly StyledProperty<ICommand> ExpandCommandProperty =
        AvaloniaProperty.Register<ExpandButtonControl, ICommand>(
            nameof(ExpandCommand));

    public bool IsExpanded
    {
        get => GetValue(IsExpandedProperty);
        set => SetValue(IsExpandedProperty, value);
    }

    public ICommand ExpandCommand
    {
        get => GetValue(ExpandCommandProperty);
        set => SetValue(ExpandCommandProperty, value);
    }
}
