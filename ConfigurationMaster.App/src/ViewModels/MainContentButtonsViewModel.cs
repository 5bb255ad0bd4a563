/*
 * Builds one button view model for each type listed in the position table. It splits them into
 * left and right observable collections, each sorted by the order table. It also exposes methods
 * that find a button by type and change its visibility, enabled state or loader. Every button's
 * command reports presses through the one handler passed to the constructor, so the owner tells
 * presses apart by button type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using ConfigurationMaster.App.Localization;
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.App.Models.EventArgs;
using ReactiveUI;

namespace ConfigurationMaster.App.ViewModels;

public class MainContentButtonsViewModel : ViewModelBase
{
    private readonly EventHandler<MainContentButtonEventArgs> _onButtonPressed;
    public ObservableCollection<MainContentButtonViewModel> LeftButtons { get; }

    public ObservableCollection<MainContentButtonViewModel> RightButtons { get; }
    
    /// <summary>
    /// Decides which collection each type lands in; only types present here get a button, and every
    /// lookup reads this table first, so a type absent from it makes the indexer throw
    /// KeyNotFoundException.
    /// </summary>
    private readonly Dictionary<MainContentButtonType, MainContentButtonPosition> _buttonPositions = new ()
    {
        [MainContentButtonType.Default] = MainContentButtonPosition.Left,
        [MainContentButtonType.Cancel] = MainContentButtonPosition.Right,
        [MainContentButtonType.Next] = MainContentButtonPosition.Right,
        [MainContentButtonType.Previous] = MainContentButtonPosition.Right,
        [MainContentButtonType.Finish] = MainContentButtonPosition.Right,
        [MainContentButtonType.Writing] = MainContentButtonPosition.Left,
        [MainContentButtonType.Copy] = MainContentButtonPosition.Right,
        [MainContentButtonType.Graph] = MainContentButtonPosition.Left,
        [MainContentButtonType.Export] = MainContentButtonPosition.Left,
    };

    /// <summary>
    /// Sort keys only matter within one side: left becomes Default(0), Export(1), Writing(7),
    /// Graph(9) and right becomes Cancel(3), Previous(4), Next(5), Finish(6), Copy(8).
    /// </summary>
    private readonly Dictionary<MainContentButtonType, int> _buttonOrder = new()
    {
        [MainContentButtonType.Default] = 0,
        [MainContentButtonType.Cancel] = 3,
        [MainContentButtonType.Previous] = 4,
        [MainContentButtonType.Next] = 5,
        [MainContentButtonType.Finish] = 6,
        [MainContentButtonType.Writing] = 7,
        [MainContentButtonType.Copy] = 8,
        [MainContentButtonType.Graph] = 9,
        [MainContentButtonType.Export] = 1,
    };
    
    /// <summary>
    /// Captions come from the localized Buttons resources and serve as both text and description of
    /// a button.
    /// </summary>
    private readonly Dictionary<MainContentButtonType, string> _buttonCaptions = new()
    {
        [MainContentButtonType.Default] = Buttons.DefaultValues,
        [MainContentButtonType.Cancel] = Buttons.Cancel,
        [MainContentButtonType.Next] = Buttons.Next,
        [MainContentButtonType.Previous] = Buttons.Previous,
        [MainContentButtonType.Finish] = Buttons.Finish,
        [MainContentButtonType.Copy] = Buttons.Copy,
        [MainContentButtonType.Writing] = Buttons.Writing,
        [MainContentButtonType.Graph] = Buttons.Graph,
        [MainContentButtonType.Export] = Buttons.Export,
    };

    internal MainContentButtonsViewModel(EventHandler<MainContentButtonEventArgs> onButtonPressed)
    {
        _onButtonPressed = onButtonPressed;
        // Buttons are created once here, all visible and enabled; later calls only change the
        // state of these same instances and never add or remove any.
        LeftButtons = new ObservableCollection<MainContentButtonViewModel>(GetButtonsByPosition(MainContentButtonPosition.Left));
        RightButtons = new ObservableCollection<MainContentButtonViewModel>(GetButtonsByPosition(MainContentButtonPosition.Right));
    }

    public void ShowButton(MainContentButtonType type)
    {
        var button = GetButtonBytType(type);
        
        // A type with no button makes the call do nothing; the same guard recurs in every public
        // per-type method.
        if (button == null)
        {
            return;
        }

        button.Show();
    }

    public void HideButtons()
    {
        // Covers every declared enum value, each going through the position lookup in HideButton.
        var types = Enum.GetValues(typeof(MainContentButtonType))
            .Cast<MainContentButtonType>()
            .ToHashSet();
        
        HideButtons(types);
    }

    public void HideButtons(HashSet<MainContentButtonType> types)
    {
        foreach (var type in types)
        {
            HideButton(type);
        }
    }

    public void ShowButtons(HashSet<MainContentButtonType> types)
    {
        foreach (var type in types)
        {
            ShowButton(type);
        }
    }

    public void HideButton(MainContentButtonType type)
    {
        var button = GetButtonBytType(type);
        
        if (button == null)
        {
            return;
        }

        button.Hide();
    }

    public void DisableButton(MainContentButtonType type, string disableReason)
    {
        var button = GetButtonBytType(type);
        
        if (button == null)
        {
            return;
        }

        button.Disable(disableReason);
    }

    public void EnableButton(MainContentButtonType type)
    {
        var button = GetButtonBytType(type);
        
        if (button == null)
        {
            return;
        }

        button.Enable();
    }

    public void ShowButtonLoader(MainContentButtonType type)
    {
        var button = GetButtonBytType(type);
        
        if (button == null)
        {
            return;
        }
        
        button.ShowLoader();
    }
    
    public void HideButtonLoader(MainContentButtonType type)
    {
        var button = GetButtonBytType(type);
        
        if (button == null)
        {
            return;
        }
        
        button.HideLoader();
    }

    private IEnumerable<MainContentButtonViewModel> GetButtonsByPosition(MainContentButtonPosition position)
    {
        // Dictionary keys are unique, so each type on this side yields exactly one button.
        var types = _buttonPositions
            .Where(b => b.Value == position)
            .Select(b => b.Key)
            .ToHashSet();

        var buttons = new List<MainContentButtonViewModel>();

        foreach (var type in types)
        {
            var buttonViewModel = GetButtonViewModel(type);
            buttons.Add(buttonViewModel);
        }

        // OrderBy is lazy, but the constructor copies the result into its collection at once.
        return buttons.OrderBy(x => x.ButtonOrder);
    }

    private MainContentButtonViewModel GetButtonViewModel(MainContentButtonType type)
    {
        var description = _buttonCaptions[type];
        // Text and description share the caption; all three tables are read by type, so the type
        // must be a key in each.
        var text = description;
        var command = GetButtonCommand(type);
        var order = _buttonOrder[type];
        
        return new MainContentButtonViewModel(
            buttonType: type,
            buttonText: text, 
            buttonDescription: description,
            command: command,
            order: order,
            visible: true,
            disabled: false);
    }

    private ReactiveCommand<Unit, MainContentButtonType> GetButtonCommand(MainContentButtonType type)
    {
        // The body runs synchronously and completes at once with the pressed type as the command's
        // result; the handler gets this view model as sender and the type in the event args.
        return ReactiveCommand.CreateFromTask(()  => 
        {
            var args = new MainContentButtonEventArgs(type);
            _onButtonPressed.Invoke(this, args);
            return Task.FromResult(type);
        });
    }

    private MainContentButtonViewModel? GetButtonBytType(MainContentButtonType type)
    {
        // Picks the collection from the position table, then searches it; null comes back when
        // that collection holds no button of the type.
        var position = _buttonPositions[type];
        MainContentButtonViewModel? button = null;
        
        if (position == MainContentButtonPosition.Left)
        {
            button = LeftButtons.FirstOrDefault(x => x.ButtonType == type);
        }
        else if (position == MainContentButtonPosition.Right)
        {
            button = RightButtons.FirstOrDefault(x => x.ButtonType == type);
        }

        return button;
    }
}
