namespace Calibration.Configuration.LocalizationTree
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class Localization
    {
        public LocalizationBranch En { get; set; }

        public LocalizationBranch Ru { get; set; }

        public LocalizationBranch De { get; set; }

        public LocalizationBranch Uk { get; set; }

        /// <summary>
        /// All four branches start non-null and empty, so ValueLinker can call Items.Any() on any
        /// of them. An empty branch triggers its fallback.
        /// </summary>
        public Localization()
        {
            En = new LocalizationBranch();
            Ru = new LocalizationBranch();
            De = new LocalizationBranch();
            Uk = new LocalizationBranch();
        }
    }
}
