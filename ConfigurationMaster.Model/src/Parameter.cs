/*
 * Holds one wizard parameter: its JSON id and COM uid from the definition, and, after Load, the
 * device id, names and current value. For enum parameters SetValue keeps the display text in Value
 * and the key in SelectedOption. OnParameterChanged fires on value sets and on real IsActive
 * flips, and ValueChanged tells the two apart.
 */
using System.Diagnostics;
using ConfigurationMaster.JsonParser.Model;

namespace ConfigurationMaster.Model;

public class ParameterChangedEventArgs : EventArgs
{
    public bool ValueChanged { get; set; }
}

[DebuggerDisplay("[{Step.Name}] [{GroupName}] {Id}, {ComName}")]
public class Parameter
{
    /// <summary>
    /// Key-to-text map for enum parameters; it is filled before Load, and when it is non-empty
    /// SetValue treats input as a key or as display text.
    /// </summary>
    public Dictionary<int, string> EnumValues { get; } = [];
    private string? _value;
    private bool _isActive = true;

    public Parameter(Step step, JsonParameter parameter, ParameterGroup? group = null)
    {
        Id = parameter.ParametrID;
        DefaultName = parameter.DefaultName != null ? WizardRoot.Localization.GetString(parameter.DefaultName.Value) : null;
        Com = new ParameterCom(parameter.Com);
        Step = step;
        Group = group;
    }

    public string Id { get; }
    public string? DefaultName { get; }
    public ParameterCom Com { get; }
    public bool IsChanged { get; private set; }
    public string? ComName { get; set; } = string.Empty;

    public string? Value
    {
        get => _value;
        // Any assignment that differs from the current value sets IsChanged; only Load resets it.
        private set
        {
            if (_value != value)
                IsChanged = true;

            _value = value;
        }
    }

    public bool IsActive
    {
        get => _isActive;
        set
        {
            var isActive = _isActive;
            _isActive = value;
            // Raised only on an actual flip, with ValueChanged left false.
            if (isActive != _isActive)
                this.OnParameterChanged?.Invoke(this, new ParameterChangedEventArgs());
        }
    }

    public string? GroupName => Group?.Name ?? string.Empty;
    public int? SelectedOption { get; set; }
    public Step Step { get; }
    public ParameterGroup? Group { get; }
    public WizardRoot? Root { get; private set; }
    public string? ComFullName { get; set; } = string.Empty;
    public Guid ComId { get; set; }
    public string NameWithStep => Step.Name + " - " + ComName;
    public string NameWithGroup => string.IsNullOrEmpty(GroupName) ? Step.Name + " - " + ComName : GroupName + " - " + ComName;
    public EventHandler<ParameterChangedEventArgs>? OnParameterChanged { get; set; }

    public void Load(Guid id, string name, string fullName, object value, WizardRoot wizardRoot)
    {
        Root = wizardRoot;
        this.ComId = id;
        this.ComName = name;
        this.ComFullName = fullName;
        this.SetValue(value.ToString() ?? string.Empty, true);
        // Cleared after SetValue so the device value becomes the baseline, although the change
        // event has already fired.
        IsChanged = false;
    }

    public void SetValue(string? value, bool callEventHandler = true)
    {
        // Null clears Value without touching SelectedOption or raising the event.
        if (value == null)
        {
            this.Value = null;
            return;
        }

        if (EnumValues.Any())
        {
            // Numeric input is taken as the key, so "2" selects key 2; other text is looked up by
            // display text, and First throws if nothing matches.
            if (int.TryParse(value, out var selectedOption))
                this.SelectedOption = selectedOption;
            else
                this.SelectedOption = EnumValues.First(v => v.Value.Equals(value)).Key;

            Value = EnumValues[this.SelectedOption.Value];
        }
        else
        {
            Value = value;
        }

        if (callEventHandler)
            this.OnParameterChanged?.Invoke(this, new ParameterChangedEventArgs() { ValueChanged = true });
    }
}
