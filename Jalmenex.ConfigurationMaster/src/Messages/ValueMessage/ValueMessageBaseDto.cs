namespace Jalmenex.ConfigurationMaster.Messages.ValueMessage
{
    /// <summary>
    /// Базовый класс значений параметров прибора
    /// </summary>
    public abstract class ValueMessageBaseDto
    {
        /// <summary>
        /// Base of all typed value messages; the concrete subclass decides which value type is
        /// sent.
        /// </summary>
        protected ValueMessageBaseDto() 
        {

        }
    }
}
