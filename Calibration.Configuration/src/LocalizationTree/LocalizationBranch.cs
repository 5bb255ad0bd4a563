namespace Calibration.Configuration.LocalizationTree
{
    using System.Collections.Generic;

    public class LocalizationBranch
    {
        /// <summary>
        /// Keys are the text after the last colon of a link; lookups are case-sensitive.
        /// </summary>
        public Dictionary<string, string> Items { get; set; }

        public LocalizationBranch()
        {
            Items = new Dictionary<string, string>();
        }
    }
}
