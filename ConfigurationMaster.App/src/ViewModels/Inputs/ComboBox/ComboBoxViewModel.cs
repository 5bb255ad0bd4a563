using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using ConfigurationMaster.App.Localization;
using ConfigurationMaster.App.Models.EventArgs;
using ReactiveUI;

namespace ConfigurationMaster.App.ViewModels.Inputs.ComboBox;

internal class ComboBoxViewModel : InputViewModelBase
{
    #region Private fileds

    private readonly int _origValue;
    #endregion

    #region Public fields

    public ObservableCollection<SelectItemModel> Items
    {
        get => _items;
        private init => this.RaiseAndSetIfChanged(ref _items, value);
    }
    private readonly ObservableCollection<SelectItemModel> _items;
    private int _value;
    private string _text = string.Empty;
    private string _buttonTooltip = string.Empty;

    public int Value
    {
        get => _value;
        private set
        {
            var oldValue = _value;
            if (oldValue == value)
            {
                return;
            }
            // Tooltip and text look up the item by the new Value, so they must run after the field
            // is stored.
            this.RaiseAndSetIfChanged(ref _value, value);
            UpdatedToolTip();
            UpdatedText();
            _prevValue = oldValue;
            RaiseChangeEvent(oldValue, Value);

        }
    }

    public string Text
    {
        get => _text;
        private set => this.RaiseAndSetIfChanged(ref _text, value);
    }

    private int _prevValue;
    private bool _isReverting;

    #endregion

    #region Constructors
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="items">Items</param>
    /// <param name="value">Initial value</param>
    /// <param name="isEditable">Editable flag</param>
    public ComboBoxViewModel(Dictionary<int, string> items, int value, bool isEditable) : base(isEditable)
    {
        _prevValue = value;
        _origValue = value;
        // Each item is built with its selected flag set when its key equals the initial value. At
        // most one item is marked, since dictionary keys are unique.
        _items = new ObservableCollection<SelectItemModel>(
            items.Select(i => new SelectItemModel(i.Key, i.Value, i.Key == value)));
        Items = _items;
        _value = value;
        UpdatedToolTip();
        UpdatedText();
        
        ButtonTooltip = Controls.Expand;
        if (!IsEditable)
        {
            ButtonTooltip = Controls.ReadOnly;
        }
    }

    #endregion

    public double Opacity
    {
        get => _opacity;
        set => this.RaiseAndSetIfChanged(ref _opacity, value);
    }

    /// <summary>
    /// Open dropdown
    /// </summary>
    public void Open() => IsOpen = true;

    /// <summary>
    /// Close dropdown
    /// </summary>
    public void Close() => IsOpen = false;
    private bool _isOpen;

    public bool IsOpen
    {
        get => _isOpen;
        private set
        {
            this.RaiseAndSetIfChanged(ref _isOpen, value);
            // The button tooltip follows the dropdown state: collapse when it is open, expand when
            // it is closed.
            ButtonTooltip = value ? Controls.Collapse : Controls.Expand;
        }
    }

    public string ButtonTooltip
    {
        get => _buttonTooltip;
        private set => this.RaiseAndSetIfChanged(ref _buttonTooltip, value);
    }

    /// <summary>
    /// Set selected item
    /// </summary>
    /// <param name="selectedItems">Selected item</param>
    public void SetSelectedItem(SelectItemModel selectedItems)
    {
        // Setting Value raises the change event before the item flags are updated. Items are
        // matched by Value, so any other item sharing that value would stay selected.
        Value = selectedItems.Value;
        selectedItems.Select();
        foreach (var item in Items)
        {
            if (item.Value != selectedItems.Value)
            {
                item.Unselect();
            }
        }
        UpdatedToolTip();
        UpdatedText();
    }
    
    /// <summary>
    /// Get current tooltip
    /// </summary>
    private void UpdatedToolTip()
    {
        SelectItemModel? selectedItem = GetSelectedItem();
        // If no item has the current value, the raw number is shown instead of item text.
        string toolTip = $"{Parameter.CurrentValue}: {selectedItem?.Text ?? Value.ToString()}";
        ToolTip = toolTip;
    }
    
    /// <summary>
    /// Update text
    /// </summary>
    private void UpdatedText()
    {
        SelectItemModel? selectedItem = GetSelectedItem();
        Text = selectedItem?.Text ?? Value.ToString();
    }

    /// <summary>
    /// Get selected item
    /// </summary>
    /// <returns></returns>
    private SelectItemModel? GetSelectedItem() => Items?.FirstOrDefault(x => x.Value == Value);

    /// <summary>
    /// Get value
    /// </summary>
    /// <returns>Selected item in viewmodel</returns>
    public int GetValue() => Value;

    /// <summary>
    /// Check if current value different from original
    /// </summary>
    /// <returns>
    /// True if value changed
    /// False if value not changed
    /// </returns>
    internal override bool IsChanged() => !GetValue().Equals(_origValue);
    

    /// <summary>
    /// Revert value to previous one
    /// </summary>
    internal override void Revert()
    {
        // Assigning through the Value setter raises the change event with the revert flag set.
        _isReverting = true;
        Value = _prevValue;
        _isReverting = false;
    }

    /// <summary>
    /// Set value as string
    /// </summary>
    /// <param name="value">Value to set</param>
    internal override void SetValue(string value)
    {
        // int.Parse throws on text that is not a whole number in the current culture.
        Value = int.Parse(value);
    }

    /// <summary>
    /// Set value as int
    /// </summary>
    /// <param name="value">Value to set</param>
    internal void SetValue(int value)
    {
        Value = value;
    }
    
    /// <summary>
    /// Disable
    /// </summary>
    /// <param name="reason"></param>
    internal override void Disable(string reason)
    {
        ButtonTooltip = Controls.ReadOnly;
        base.Disable(reason);
    }

    /// <summary>
    /// Enable
    /// </summary>
    internal override void Enable()
    {
        ButtonTooltip = Controls.Expand;
        base.Enable();
    }
    
    /// <summary>
    /// Raise change event
    /// </summary>
    /// <param name="oldValue">Old value</param>
    /// <param name="newValue">New value</param>
    private void RaiseChangeEvent(int oldValue, int newValue)
    {
        string oldValueStr = oldValue.ToString(CultureInfo.InvariantCulture);
        string newValueStr = newValue.ToString(CultureInfo.InvariantCulture);
        OnValueChanged(new ValueChangedEventArgs(oldValueStr, newValueStr, _isReverting));
    }

    /// <summary>
    /// Opacity
    /// </summary>
    private double _opacity;
}

/// <summary>
/// Model for select items
/// </summary>
public class SelectItemModel : ViewModelBase
{
    /// <summary>
    /// Text
    /// </summary>
    public string Text { get; set; }

    /// <summary>
    /// Value
    /// </summary>
    public int Value { get; set; }

    /// <summary>
    /// Description
    /// </summary>
    public string Description { get; set; }
    
    /// <summary>
    /// Is item selected in combobox list
    /// </summary>
    public bool IsSelected
    {
        get => _isSelected;
        private set => this.RaiseAndSetIfChanged(ref _isSelected, value);

    }
    private bool _isSelected;

    /// <summary>
    /// Select item
    /// </summary>
    public void Select() => IsSelected = true;

    /// <summary>
    /// Unselect item
    /// </summary>
    public void Unselect() => IsSelected = false;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="value">Value</param>
    /// <param name="text">Text</param>
    /// <param name="isSelected">Is selected</param>
    public SelectItemModel(int value, string text, bool isSelected)
    {
        Value = value;
        Text = text;
        // Built once in the constructor. Later changes to Value or Text do not update it.
        Description = $"{value}: {text}";
        IsSelected = isSelected;
    }
}
