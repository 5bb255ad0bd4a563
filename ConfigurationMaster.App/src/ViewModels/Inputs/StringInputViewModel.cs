using System.Globalization;
using ConfigurationMaster.App.Localization;
using ConfigurationMaster.App.Models.EventArgs;
using ReactiveUI;

namespace ConfigurationMaster.App.ViewModels.Inputs
{
    /// <summary>
    /// Input for StringValue
    /// </summary>
    internal class StringInputViewModel : InputViewModelBase
    {
        #region Private fields

        private readonly string _origValue;
        private string? _prevValue;
        private bool _isReverting;
        
        #endregion
        #region Public fields

        private string _currentValue;

        /// <summary>
        /// Current value
        /// </summary>
        internal string CurrentValue
        {
            get => _currentValue;
            private set
            {
                // The old value is captured before the set so that it can be stored as the
                // previous value and sent in the event.
                var oldValue = _currentValue;
                this.RaiseAndSetIfChanged(ref _currentValue, value);
                // Runs even when the value is unchanged. The previous value and the change event
                // are updated on every assignment.
                _prevValue = oldValue;
                RaiseChangeEvent(oldValue, _currentValue);
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="value">String value</param>
        /// <param name="isEditable">Editable flag</param>
        public StringInputViewModel(string value, bool isEditable) : base(isEditable)
        {
            _origValue = value;
            CurrentValue = value;
            _currentValue = value;
            // Set after the first assignment, which stores the empty old field as previous value,
            // so a Revert before any edit restores the initial text.
            _prevValue = value;
            string toolTip = $"{Parameter.CurrentValue}: {_currentValue}";
            if (!isEditable)
            {
                toolTip = $"{toolTip} ({Controls.ReadOnly})";
            }

            ToolTip = toolTip;

        }
        #endregion

        #region Public methods

        public string GetValue() => CurrentValue;
        #endregion
        
        #region Internal methods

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
            // Marks the event raised by the set as a revert, so listeners can tell it apart from
            // an edit.
            _isReverting = true;
            SetValue(_prevValue);
            _isReverting = false;
        }

        /// <summary>
        /// Raise change event
        /// </summary>
        /// <param name="oldValue">Old value</param>
        /// <param name="newValue">New value</param>
        private void RaiseChangeEvent(string oldValue, string newValue)
        {
            // Null strings are reported as empty text in the event.
            string oldValueStr = oldValue?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
            string newValueStr = newValue?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
            OnValueChanged(new ValueChangedEventArgs(oldValueStr, newValueStr, _isReverting));
        }

        /// <summary>
        /// Set value as string
        /// </summary>
        /// <param name="value">Value to set</param>
        internal override void SetValue(string value)
        {
            CurrentValue = value;
        }

        #endregion


    }
}
