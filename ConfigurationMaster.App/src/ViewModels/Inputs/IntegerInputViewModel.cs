using System.Globalization;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.Localization;
using ConfigurationMaster.App.Models.EventArgs;
using ReactiveUI;

namespace ConfigurationMaster.App.ViewModels.Inputs
{
    /// <summary>
    /// Inputs for IntegerValue
    /// </summary>
    internal class IntegerInputViewModel : InputViewModelBase
    {
        #region Privtae fields
        
        /// <summary>
        /// Keeps DisplayValue from raising a change event while the constructor sets the first
        /// value. It is reset once construction ends.
        /// </summary>
        private readonly bool _isInitialChange;
        /// <summary>
        /// Min value
        /// </summary>
        private readonly decimal _min;
        /// <summary>
        /// Max value
        /// </summary>
        private readonly decimal _max;
        /// <summary>
        /// Keeps the last value that passed validation. Empty, lone-minus or invalid text leaves it
        /// unchanged, so GetValue never returns a half-typed value.
        /// </summary>
        private decimal _lastValidValue;
        /// <summary>
        /// Current value
        /// </summary>
        private decimal _currentValue;
        /// <summary>
        /// Unit of measure
        /// </summary>
        private readonly string _uom;
        /// <summary>
        /// Allow entering values below zero
        /// </summary>
        private readonly bool _allowNegative;
        /// <summary>
        /// Original value
        /// </summary>
        private readonly decimal _origValue;
        /// <summary>
        /// Holds the value before the last accepted change, which Revert restores. Only one step
        /// back is kept.
        /// </summary>
        private decimal _prevValue;
        private bool _isReverting;
        private string _error;
        /// <summary>
        /// Value currently holds an invalid value
        /// </summary>
        private bool _isErrored;
        
        #endregion

        #region Public fields

        /// <summary>
        /// Error text (empty if no errors)
        /// </summary>
        internal string Error
        {
            get => _error;
            private set => this.RaiseAndSetIfChanged(ref _error, value);
        }

        /// <summary>
        /// Value currently holds an invalid value
        /// </summary>
        internal bool IsErrored
        {
            get => _isErrored;
            private set => this.RaiseAndSetIfChanged(ref _isErrored, value);
        }
        private string _displayValue;

        /// <summary>
        /// Display value
        /// </summary>
        public string DisplayValue
        {
            get => _displayValue;
            private set
            {
                // Must be worked out before RaiseAndSetIfChanged stores the new text. Otherwise
                // the comparison would always see equal strings.
                bool isChanged = !value.Equals(_displayValue);
                this.RaiseAndSetIfChanged(ref _displayValue, value);
                if (!isChanged)
                {
                    return;
                }
                // A lone minus is treated as input still being typed. The error is cleared and the
                // last valid value is kept.
                if (value.IsOnlyMinus())
                {
                    IsErrored = false;
                    Error = string.Empty;
                    return;
                }
                
                var str = value;
                
                // Empty text clears the error but keeps the last valid value. Nothing is parsed
                // and no change event is raised.
                if (str.IsEmpty())
                {
                    IsErrored = false;
                    Error = string.Empty;
                    return;
                }

                // Validate parses the text and checks it against the range. Only when it returns
                // empty text does the value below get stored.
                Error = Validate(str);
                if (!string.IsNullOrWhiteSpace(Error))
                {
                    IsErrored = true;
                    return;
                }

                IsErrored = false;
                
                // The old value is captured before TryParse writes into _currentValue through its
                // out parameter.
                var oldValue = _currentValue;
                if (TryParse(str, out _currentValue))
                {
                    _prevValue = oldValue;
                    _lastValidValue = _currentValue;
                    ToolTip = GetToolTip();

                    // Suppressed during construction, so setting the first value does not show up
                    // as a user change.
                    if (!_isInitialChange)
                    {
                       RaiseChangeEvent(oldValue, _currentValue);
                    }
                }
                
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="isEditable">Editable flag</param>
        /// <param name="currentValue">Current value</param>
        /// <param name="minValue">Min value</param>
        /// <param name="maxValue">Max value</param>
        /// <param name="uom">Unit of measure</param>
        public IntegerInputViewModel(bool isEditable, decimal currentValue, decimal minValue, decimal maxValue,
            string uom) : base(isEditable)
        {
            _isInitialChange = true;
            _origValue = currentValue;
            _min = minValue;
            _max = maxValue;
            _uom = uom;
            _allowNegative = _min < 0;
            _lastValidValue = currentValue;
            _currentValue = currentValue;
            _error = string.Empty;
            Error = string.Empty;
            // The backing field is set first. The assignment below then finds no change and
            // returns early, so the first value skips validation and the change event.
            _displayValue = currentValue.ToString(CultureInfo.InvariantCulture);
            DisplayValue = _displayValue;
            ToolTip = GetToolTip();
            _isInitialChange = false;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Last valid value
        /// </summary>
        /// <returns></returns>
        public decimal GetValue() => GetLastValidValue();
        #endregion
        #region Internal methods

        /// <summary>
        /// Last valid value
        /// </summary>
        /// <returns></returns>
        internal decimal GetLastValidValue() => _lastValidValue;

        /// <summary>
        /// Explicit parser
        /// </summary>
        /// <param name="src"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool TryParse(string src, out decimal value)
        {
            return decimal.TryParse(src, NumberStyles.Integer, CultureInfo.CurrentCulture, out value);
        }

        /// <summary>
        /// Set clean value to input view model
        /// </summary>
        /// <param name="input"></param>
        internal void SetInput(string input)
        {
            string value = input.ParseInteger(_allowNegative);
            DisplayValue = value;
        }

        /// <summary>
        /// Validator
        /// </summary>
        /// <param name="source"></param>
        /// <returns>Error text (empty if no errors)</returns>
        private string Validate(string source)
        {
            if (!TryParse(source, out var value))
            {
                return $"{Localization.Error.CannotExtractNumberFromString} {source}";
            }

            // Values and limits are decimals, which hold both the long and the ulong range. For example,
            // with a range of 1..100, the text "150" yields the max-value error.
            if (value < _min)
            {
                return $"{Localization.Error.MinValueIs} {_min}";
            }
            if (value > _max)
            {
                return $"{Localization.Error.MaxValueIs} {_max}";
            }

            return string.Empty;
        }

        /// <summary>
        /// Get tool tip text
        /// </summary>
        /// <returns></returns>
        private string GetToolTip()
        {
            string toolTip = $"{Localization.Parameter.CurrentValue}: {_currentValue}{_uom}";
            if (!IsEditable)
            {
                toolTip = $"{toolTip} {Controls.ReadOnly}";
            }

            if (!DisableReason.IsEmpty())
            {
                toolTip = $"{toolTip} ({DisableReason})";
            }
            return toolTip;
        }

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
            // The flag marks the raised event as a revert. The previous value goes through
            // SetInput, so it is cleaned and validated like typed input.
            _isReverting = true;
            SetValue(_prevValue);
            _isReverting = false;
        }

        /// <summary>
        /// Set value as string
        /// </summary>
        /// <param name="value">Value to set</param>
        internal override void SetValue(string value) => SetInput(value);

        /// <summary>
        /// Last valid display value (trim leftest zeros)
        /// </summary>
        /// <returns></returns>
        internal string GetLastValidDisplayValue()
        {
            // Leading zeros are trimmed only when there is more than one character, so "0" stays
            // "0" instead of becoming empty.
            var result = GetLastValidValue().ToString();
            if (result.Length > 1)
            {
                result = result.TrimStart('0');
            }
            return result;
        }

        /// <summary>
        /// Raise change event
        /// </summary>
        /// <param name="oldValue">Old value</param>
        /// <param name="newValue">New value</param>
        private void RaiseChangeEvent(decimal oldValue, decimal newValue)
        {
            string oldValueStr = oldValue.ToString(CultureInfo.InvariantCulture);
            string newValueStr = newValue.ToString(CultureInfo.InvariantCulture);
            OnValueChanged(new ValueChangedEventArgs(oldValueStr, newValueStr, _isReverting));
        }
        
        /// <summary>
        /// Enable
        /// </summary>
        internal override void Enable()
        {
            base.Enable();
            ToolTip = GetToolTip();
        }

        /// <summary>
        /// Disable
        /// </summary>
        /// <param name="reason"></param>
        internal override void Disable(string reason)
        {
            base.Disable(reason);
            ToolTip = GetToolTip();
        }
        
        /// <summary>
        /// Set value
        /// </summary>
        /// <param name="value"></param>
        public void SetValue(decimal value) => SetInput(value.ToString(CultureInfo.InvariantCulture));
        #endregion
    }
}
