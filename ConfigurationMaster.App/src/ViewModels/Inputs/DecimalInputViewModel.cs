/*
 * Backs a decimal text input. It normalizes the separator, trims the fraction, checks the value
 * against a min/max range and keeps the last value that parsed and passed. Text comes in through
 * SetInput or either SetValue, which writes DisplayValue, and that setter does all the validation.
 * Partial entries such as a lone minus or a trailing separator clear the error without changing
 * the value. A valid entry updates the current and last valid values, refreshes the tooltip,
 * remembers the previous value for Revert and raises ValueChanged with invariant-culture strings.
 */
using System;
using System.Globalization;
using System.Linq;
using ConfigurationMaster.App.Constants;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.Models.EventArgs;
using ReactiveUI;

namespace ConfigurationMaster.App.ViewModels.Inputs;

internal class DecimalInputViewModel : InputViewModelBase
{
    /// <summary>
    /// Digits kept after the separator by TruncateFractional; extra digits are cut, not rounded, so
    /// "1.23456789" becomes "1.234567".
    /// </summary>
    private const int MaxFractionalLength = 6;
    private string _error;

    internal string Error
    {
        get => _error;
        private set => this.RaiseAndSetIfChanged(ref _error, value);
    }

    /// <summary>
    /// Value from construction; IsChanged compares the last valid value against it, and it is never
    /// reassigned.
    /// </summary>
    private readonly decimal _origValue;

    private bool _isErrored;

    internal bool IsErrored
    {
        get => _isErrored;
        private set => this.RaiseAndSetIfChanged(ref _isErrored, value);
    }

    private decimal _currentValue;

    private string _displayValue;

    public string DisplayValue
    {
        get => _displayValue;
        private set
        {
            // The text is stored and raised before any check, so the view keeps showing what was
            // typed even when it fails validation.
            this.RaiseAndSetIfChanged(ref _displayValue, value);

            var isOnlyMinus = value.IsOnlyMinus();
            var endWithSeparator = value.EndWithSeparator();
            // A lone minus is an unfinished negative number, so it clears the error and returns
            // before parsing; the value stays unchanged.
            if (isOnlyMinus)
            {
                IsErrored = false;
                Error = string.Empty;
                return;
            }

            var cleanedString = value;
            // A trailing separator is dropped before checking, so "12." is validated as "12".
            if (endWithSeparator) cleanedString = cleanedString.RemoveLastChar();
            var isEmptyAfterClean = cleanedString.IsEmpty();

            if (isEmptyAfterClean)
            {
                IsErrored = false;
                Error = string.Empty;
                return;
            }

            // On failure only Error and IsErrored change; the current, last valid and previous
            // values keep their old numbers.
            Error = Validate(cleanedString);
            if (!string.IsNullOrWhiteSpace(Error))
            {
                IsErrored = true;
                return;
            }

            IsErrored = false;
            var lastValue = _currentValue;
            // Validate already parsed this same string with the same provider, so this parse takes
            // the same path.
            if (!TryParse(cleanedString, out _currentValue)) return;

            _lastValidValue = _currentValue;
            ToolTip = GetToolTip();
            // Revert restores _prevValue, which is the value held just before this edit.
            _prevValue = lastValue;
            RaiseChangeEvent(lastValue, _currentValue);
        }
    }

    /// <summary>
    /// SetInput resets its decimal separator to the one found in each input, so parsing and
    /// GetLastValidDisplayValue follow the last typed separator.
    /// </summary>
    private readonly NumberFormatInfo _formatProvider = new();
    private readonly bool _allowNegative;
    private decimal _lastValidValue;
    private decimal _prevValue;
    private bool _isReverting;
    private readonly decimal _min;
    private readonly decimal _max;
    private readonly string? _uom;

    internal DecimalInputViewModel(decimal currentValue, decimal? min, decimal? max, string? uom, bool isEditable) :
        base(isEditable)
    {
        _origValue = currentValue;
        // A missing bound becomes the decimal extreme; a given bound passes through Math.Max/Min
        // unchanged.
        _min = min.HasValue ? Math.Max(min.Value, decimal.MinValue) : decimal.MinValue;
        _max = max.HasValue ? Math.Min(max.Value, decimal.MaxValue) : decimal.MaxValue;
        // Negative input is allowed only when the lower bound is below zero; with min 0 the
        // separator parser gets false.
        _allowNegative = _min < 0;
        _lastValidValue = currentValue;
        _currentValue = currentValue;
        _error = string.Empty;
        Error = string.Empty;
        _displayValue = currentValue.ToString(CultureInfo.InvariantCulture);
        // The field already holds this text, so nothing is raised, but the setter's validation
        // still runs on the starting value.
        DisplayValue = _displayValue;
        _uom = uom;
        // Recomputed because the DisplayValue setter built the tooltip before _uom was assigned.
        ToolTip = GetToolTip();
    }

    /// <summary>
    /// Returns the last valid value, so an invalid entry still on screen is never reported.
    /// </summary>
    public decimal GetValue()
    {
        return GetLastValidValue();
    }

    internal decimal GetLastValidValue()
    {
        return _lastValidValue;
    }

    private string GetToolTip()
    {
        return $"{Localization.Parameter.CurrentValue}: {_currentValue}{_uom}";
    }

    internal void SetInput(string input)
    {
        char? chSepar = null;
        // The extension rewrites the input and reports in chSepar the separator it found, or null;
        // the provider then takes that separator, or the first entry of Separators.
        input = input.ParseDecimalWithDifferentSeparators(_allowNegative, ref chSepar);
        _formatProvider.NumberDecimalSeparator = chSepar?.ToString() ??
                                                 Constants.StringConstants.Separators.FirstOrDefault().ToString();

        input = TruncateFractional(input, chSepar);

        DisplayValue = input;
    }

    /// <summary>
    /// Without a separator the text is returned unchanged; otherwise only the first two split parts
    /// are rejoined, so anything after a second separator is dropped.
    /// </summary>
    private string TruncateFractional(string displayVal, char? separ)
    {
        if (separ == null)
            return displayVal;
        var parts = displayVal.Split(separ.Value);
        var fraction = parts[1];
        if (fraction.Length > MaxFractionalLength)
            fraction = fraction.Substring(0, MaxFractionalLength);

        displayVal = string.Join(separ.Value, [parts[0], fraction]);
        return displayVal;
    }

    /// <summary>
    /// Formats the last valid value with the current separator and removes a trailing separator if
    /// the result ends with one.
    /// </summary>
    internal string GetLastValidDisplayValue()
    {
        var numberVal = GetLastValidValue();
        var val = numberVal.ToString(_formatProvider);
        if (val.EndWithSeparator()) val = val.RemoveLastChar();
        return val;
    }

    private bool TryParse(string src, out decimal value)
    {
        return decimal.TryParse(src, _formatProvider, out value);
    }

    /// <summary>
    /// Returns an empty string on success, else a localized message; the checks run as parse, then
    /// min, then max, so with min 0 the entry "-5" yields the min message.
    /// </summary>
    private string Validate(string source)
    {
        if (!TryParse(source, out var value))
            return $"{Localization.Error.CannotExtractNumberFromString} {source}";
        if (value < _min)
            return $"{Localization.Error.MinValueIs} {_min}";
        if (value > _max)
            return $"{Localization.Error.MaxValueIs} {_max}";
        return string.Empty;
    }

    /// <summary>
    /// Both values go out as invariant-culture strings whatever separator was typed; _isReverting
    /// tells listeners whether Revert caused the change.
    /// </summary>
    private void RaiseChangeEvent(decimal oldValue, decimal newValue)
    {
        var oldString = oldValue.ToString(CultureInfo.InvariantCulture);
        var newString = newValue.ToString(CultureInfo.InvariantCulture);
        var eventArgs = new ValueChangedEventArgs(oldString, newString, _isReverting);
        OnValueChanged(eventArgs);
    }

    internal override bool IsChanged()
    {
        return !GetValue().Equals(_origValue);
    }

    /// <summary>
    /// The flag is true only while SetInput runs, so only the event raised inside carries it.
    /// Because a revert is itself an edit, _prevValue then holds the reverted-from value, and a
    /// second Revert swaps back.
    /// </summary>
    internal override void Revert()
    {
        _isReverting = true;
        SetInput(_prevValue.ToString(CultureInfo.InvariantCulture));
        _isReverting = false;
    }

    internal override void SetValue(string value)
    {
        SetInput(value);
    }

    internal void SetValue(decimal value)
    {
        // The invariant string uses "." and goes through the same separator parsing as typed text.
        SetInput(value.ToString(CultureInfo.InvariantCulture));
    }

    internal decimal GetOrigValue()
    {
        return _origValue;
    }
}
