namespace Calibration.Configuration
{
    using System;
    using System.Linq;

    public class ValueLinker
    {
        #region Properties

        // Marka
        private string Brand { get; }

        // Language for translation
        private string Language { get; }

        // Language from device
        private string DeviceLanguage { get; }

        private LocalizationTree.Localization Localization { get; }

        #endregion

        public ValueLinker(string brand, string language, string deviceLanguage, LocalizationTree.Localization localization)
        {
            Brand = brand;
            Language = language;
            DeviceLanguage = deviceLanguage;
            Localization = localization;
        }

        /// <summary>
        /// Returns an empty string while DeviceLanguage is null or empty; otherwise Language picks
        /// the branch. A key absent from the chosen branch throws KeyNotFoundException, because the
        /// fallback applies only when a whole branch is empty.
        /// </summary>
        public string GetName(string link)
        {
            if (!CanExecute())
            {
                return string.Empty;
            }

            // The key is the text after the last colon, e.g. "group:Temp" gives "Temp". A link
            // without a colon is used whole.
            var key = link.Split(':').Last();
            // Matching is case-sensitive; any brand other than these two throws ArgumentException.
            switch (Brand)
            {
                // Ru is this brand's base branch. En, de and uk fall back to Ru when their own
                // branch has no items, and unknown languages read Ru.
                case "Jalmenex":
                    switch (Language)
                    {
                        // В случае перевода на русский язык.
                        case "en":
                                return Localization.En.Items.Any()
                                    ? Localization.En.Items[key]
                                    : Localization.Ru.Items[key];
                        case "ru":
                            return Localization.Ru.Items[key];
                        case "de":
                                return Localization.De.Items.Any()
                                    ? Localization.De.Items[key]
                                    : Localization.Ru.Items[key];
                        case "uk":
                                return Localization.Uk.Items.Any()
                                    ? Localization.Uk.Items[key]
                                    : Localization.Ru.Items[key];
                        default:
                            return Localization.Ru.Items[key];
                    }

                // Same scheme, with En as the base branch.
                case "brireRen":
                    switch (Language)
                    {
                        // В случае перевода на английский язык.
                        case "en":
                            return Localization.En.Items[key];
                        case "ru":
                            return Localization.Ru.Items.Any()
                                ? Localization.Ru.Items[key]
                                : Localization.En.Items[key];
                        case "de":
                            return Localization.De.Items.Any()
                                ? Localization.De.Items[key]
                                : Localization.En.Items[key];
                        case "uk":
                            return Localization.Uk.Items.Any()
                                ? Localization.Uk.Items[key]
                                : Localization.En.Items[key];
                        default:
                            return Localization.En.Items[key];
                    }

                default:
                    throw new ArgumentException();
            }
        }

        private bool CanExecute()
        {
            return !string.IsNullOrEmpty(DeviceLanguage);
        }
    }
}
