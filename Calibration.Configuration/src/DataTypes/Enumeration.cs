namespace Calibration.Configuration.DataTypes
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Xml.Serialization;

    /// <summary>
    ///     Перечисление.
    /// </summary>
    [Serializable]
    public class Enumeration
    {
        #region Constructors

        /// <summary>
        /// The EnumValue instances are shared with values, not recreated. DefaultValue is the first
        /// item, or null when values is empty.
        /// </summary>
        public Enumeration(BindingList<EnumValue> values)
        {
            Values = new BindingList<EnumValue>(values.ToList());
            DefaultValue = Values.FirstOrDefault();
        }

        public Enumeration()
        {
            Values = new BindingList<EnumValue>();
            DefaultValue = Values.FirstOrDefault();
        }

        /// <summary>
        /// Creates new EnumValue objects, so edits to the copy leave the source alone. DefaultValue
        /// becomes the copy's first item, not the source's DefaultValue.
        /// </summary>
        public Enumeration(Enumeration enumeration)
        {
            Values = new BindingList<EnumValue>();
            foreach (var val in enumeration.Values)
            {
                this.Values.Add(new EnumValue() { Id = val.Id, Name = val.Name });
            }
            DefaultValue = Values.FirstOrDefault();
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Значение по умолчанию.
        /// </summary>
        [Browsable(false)]
        public EnumValue DefaultValue { get; set; }

        /// <summary>
        ///     Значения перечисления.
        /// </summary>
        [XmlArray(ElementName = nameof(Values))]
        public BindingList<EnumValue> Values { get; set; }
        #endregion

        /// <inheritdoc />
        public override string ToString()
        {
            return "Enumeration";
        }
    }
}
