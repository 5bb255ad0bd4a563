using System;

namespace Jalmenex.ConfigurationMaster.Models.EventArgs
{
    /// <summary>
    /// Базовая модель события
    /// </summary>
    public class ConfigurationMasterEventArgsBase : System.EventArgs
    {
        /// <summary>
        /// Дата вызова события
        /// </summary>
        public DateTime Date { get; } = DateTime.Now;
    }
}
