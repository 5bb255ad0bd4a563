namespace ConfigurationMaster.App.Constants
{
    public static class StringConstants
    {
        /// <summary>
        /// Decimal separators accepted in number inputs; the first is the one shown by default.
        /// </summary>
        public static readonly char[] Separators = [',', '.'];
    }
}
