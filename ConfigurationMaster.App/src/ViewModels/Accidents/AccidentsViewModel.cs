/*
 * Turns one numeric parameter into a list of accident indicators and a comma-separated description
 * of the active ones. Update reads the value as an integer, renders it as a character string with
 * ToBinaryReverse, and checks the character at each dictionary key: '1' shows that accident in
 * red, '0' hides it. Items are created only the first time they are shown and are then reused, so
 * Accidents only grows. If no checked position is set, a black item named Calibration.None is
 * shown instead. The optional handler runs at the end of every Update.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Avalonia.Media;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.Localization;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Values;
using ConfigurationMaster.Services.Extensions;
using ReactiveUI;


namespace ConfigurationMaster.App.ViewModels.Accidents
{
    /// <summary>
    /// View model for represents accidents
    /// </summary>  
    internal class AccidentsViewModel : ViewModelBase
    {
        #region Private fields

        /// <summary>
        /// Keys are character positions in the rendered string, not list indexes; position 0 and 17
        /// have no entry and are never checked.
        /// </summary>
        private readonly Dictionary<int, string> _accidentsDictionary = new()
        {
            {1, Calibration.EmergencyStop},
            {2, Calibration.PhaseBreakL1},
            {3, Calibration.PhaseBreakL2},
            {4, Calibration.PhaseBreakL3},
            {5, Calibration.Umax},
            {6, Calibration.Umin},
            {7, Calibration.FNetwork},
            {8, Calibration.UAsymmetry},
            {9, Calibration.IAsymmetry},
            {10, Calibration.TCPowerValve},
            {11, Calibration.TCLauncher},
            {12, Calibration.TCEngine},
            {13, Calibration.K3PTC},
            {14, Calibration.Al1Break},
            {15, Calibration.Al2Break},
            {16, Calibration.NoLoad},
            {18, Calibration.Position},
            {19, Calibration.CalibrationTitle},
            {20, Calibration.GettingStuck},
            {21, Calibration.ConnectionWithADC}
        };
        /// <summary>
        /// May be null; it is then skipped at the end of Update.
        /// </summary>
        private readonly EventHandler<EventArgs>? _accidentaUpdated;

        #endregion
        #region Public fields
        /// <summary>
        /// Collection view model for accidents indicators
        /// </summary>
        public ObservableCollection<AccidentItemViewModel> Accidents
        {
            get => _accidents;
            private init => this.RaiseAndSetIfChanged(ref _accidents, value);
        }

        private readonly ObservableCollection<AccidentItemViewModel> _accidents = new();
        private string _description = string.Empty;

        public string Description
        {
            get => _description;
            private set => this.RaiseAndSetIfChanged(ref _description, value);
        }
        /// <summary>
        /// Length passed to ToBinaryReverse; it exceeds the largest key, 21, so every mapped
        /// position is inside the string.
        /// </summary>
        private const int BinaryRepresentationLength = 22;
        #endregion


        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="accidentsParameterValue"><see cref="ValueModelBase"/> Data for updating</param>
        /// <param name="accidentaUpdated"></param>
        internal AccidentsViewModel(ValueModelBase accidentsParameterValue, EventHandler<EventArgs>? accidentaUpdated)
        {
            _accidentaUpdated = accidentaUpdated;
            // Runs the full update, so the first value already decides which items exist.
            Update(accidentsParameterValue);
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Update viewmodel
        /// </summary>
        /// <param name="parameters">Parameters</param>
        internal void Update(List<ParameterMessageModel> parameters)
        {
            ParameterMessageModel? obj = parameters.GetByUid("1321472");
            // If the parameter is absent from the list, nothing changes and the handler is not
            // raised.
            if (obj is not null)
                Update(obj.ParameterValueModel);
        }

        /// <summary>
        /// Update viewmodel
        /// </summary>
        /// <param name="accidentsParameterValue"><see cref="ValueModelBase"/> Data for updating</param>
        internal void Update(ValueModelBase accidentsParameterValue)
        {
            ulong val = 0;
            // A value that is not an INumberValue keeps 0, which sets no position and ends with
            // the no-accident item shown.
            if (accidentsParameterValue is INumberValue numberValue)
            {
                val = (ulong)numberValue.GetDecimal();
            }
            string binaryString = val.ToBinaryReverse(BinaryRepresentationLength);

            // Keys above the string's length are dropped, so a shorter string cannot be indexed
            // past its end.
            var numbers = _accidentsDictionary
                .Select(x => x.Key)
                .OrderBy(x => x)
                .Where(k => k <= binaryString.Length).ToHashSet();

            bool hasErrors = false;

            foreach (int i in numbers)
            {
                // Characters other than '1' or '0' leave that item as it was.
                if (binaryString[i] == '1')
                {
                    hasErrors = true;
                    ShowAccident(i, Brushes.Red);
                }
                else if (binaryString[i] == '0')
                {
                    // Hiding goes by name, since HideAccident looks items up by Name rather than
                    // Number.
                    string name = _accidentsDictionary.GetValueOrDefault(i, string.Empty);
                    HideAccident(name);
                }
            }

            if (hasErrors)
            {
                // Removes the no-accident item if it was shown by an earlier update.
                HideAccident(Calibration.None);
            }
            else
            {
                // 20 entries + 100 gives key 120, which is not in the dictionary, so the item
                // takes the name Calibration.None and keeps that number on later updates.
                ShowAccident(_accidentsDictionary.Count + 100, Brushes.Black);
            }
            _accidentaUpdated?.Invoke(this, EventArgs.Empty);
        }


        /// <summary>
        /// Check for accident by key
        /// </summary>
        /// <param name="key">Key (Accident number)</param>
        /// <returns>True if accident viewmodel exist</returns>
        internal bool HasAccident(int key) => Accidents?.Any(x => x.Number.Equals(key)) == true;

        /// <summary>
        /// Count of active accidents
        /// </summary>
        internal int GetAccidentCount() => Accidents
            .Where(a => a.IsVisible() && a.Name.ToLower() != (Calibration.None.ToLower()))
            .ToList().Count;

        /// <summary>
        /// Hide accident
        /// </summary>
        /// <param name="name">Accident name</param>
        private void HideAccident(string name)
        {
            // Names are compared trimmed and case-insensitively; a name that was never shown finds
            // nothing and only the description is rebuilt.
            AccidentItemViewModel? accident =
                Accidents.FirstOrDefault(x => x.Name.Trim().ToLower().Equals(name.Trim().ToLower()));
            accident?.Hide();
            UpdateDescription();
        }

        /// <summary>
        /// Show accident
        /// </summary>
        /// <param name="key">Accident key</param>
        /// <param name="color">Accident color</param>
        private void ShowAccident(int key, IBrush color)
        {
            AccidentItemViewModel? accident = Accidents.FirstOrDefault(a => a.Number == key);

            if (accident == null)
            {
                // The colour is fixed at creation; a later show with another brush keeps the first
                // one.
                accident = new AccidentItemViewModel(_accidentsDictionary.GetValueOrDefault(key, Calibration.None), key, color);
                Accidents.Add(accident);
            }

            accident.Show();
            // The description is rebuilt after every single show or hide, so it always matches the
            // current visibility.
            UpdateDescription();
        }

        /// <summary>
        /// Get list of visible accidents
        /// </summary>
        /// <returns>List of visible accidents</returns>
        private List<AccidentItemViewModel> GetVisibleAccidents()
        {
            // Includes the no-accident item when it is visible, so its name can appear in
            // Description.
            return Accidents
                .Where(x => x.IsVisible())
                .Select(x => x)
                .ToList();
        }

        /// <summary>
        /// Get comma separated accident list
        /// </summary>
        private void UpdateDescription()
        {
            Description = string.Join(", ", GetVisibleAccidents().Select(x => x.Name));
        }
        #endregion
    }
}
