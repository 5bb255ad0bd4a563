using System;
using System.Linq;

namespace CommonMxCommunication.ExtensionMethods
{
    /// <summary>
    /// Расширения для обработки Ip адреса
    /// </summary>
    public static class IpAddressExtension
    {
        /// <summary>
        /// Удалить ведущие, осуществляющие инкапсуляцию в текстовое поле TextBox
        /// </summary>
        public static string TrimLeadingZero(this string value)
        {
            var values = value.Split('.');
            // Parts of length one stay as they are, and a longer all-zero part such as "000" trims
            // to a single zero.
            values = values.Select(s => s.Length <= 1 ? s : s.TrimStart(new[] {'0'}).PadLeft(1, '0')).ToArray();
            value = String.Join(@".", values);
            return value;
        }
    }
}
