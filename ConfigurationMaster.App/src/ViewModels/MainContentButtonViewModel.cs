/*
 * View-model for one main-content button that adds its button type and a sort key to what the base
 * class keeps.
 */
using System.Windows.Input;
using ConfigurationMaster.App.Models.Enum;

namespace ConfigurationMaster.App.ViewModels;

public class MainContentButtonViewModel : ButtonViewModel
{
    public MainContentButtonType ButtonType { get; }
    
    /// <summary>
    /// Sort key within the button's side; the buttons collection orders each side by it.
    /// </summary>
    public int ButtonOrder { get; }

    public MainContentButtonViewModel(
        MainContentButtonType buttonType,
        string buttonText,
        string buttonDescription,
        ICommand command,
        int order,
        bool visible,
        bool disabled) : base(buttonText, buttonDescription, command, visible, disabled)
    {
        ButtonOrder = order;
        ButtonType = buttonType;
    }
}
