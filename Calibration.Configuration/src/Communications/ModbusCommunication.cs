namespace Calibration.Configuration.Communications
{
    using System;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    /// <summary>
    /// Класс для соединения по протоколу Modbus.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ModbusCommunication : Communication
    {
        #region Properties

        /// <summary>
        ///     Номер регистра.
        /// </summary>
        [XmlAttribute]
        [DataMember(Name = "register", IsRequired = true)]
        public ushort Register { get; set; }

        /// <summary>
        ///     Команда для чтения.
        /// </summary>
        [DataMember(Name = "readCommand", IsRequired = true)]
        public ModbusReadCommand? ModbusReadCommand { get; set; } = Communications.ModbusReadCommand.ReadHoldingRegisters;

        /// <summary>
        ///     Команда для записи.
        /// </summary>
        [DataMember(Name = "writeCommand")]
        public ModbusWriteCommand? ModbusWriteCommand { get; set; } = 
          Communications.ModbusWriteCommand.WriteMultipleRegisters;

        /// <summary>
        ///     Длина регистра.
        /// </summary>
        // By default, length != null => length == 1
        [XmlAttribute]
        [DataMember(Name = "length", IsRequired = true)]
        public uint Length { get; set; } = 1;

        /// <summary>
        ///     Младение словами с прямым порядком.
        /// </summary>
        // By default, isLittleEndianWords != null => isLittleEndianWords == true
        [XmlAttribute]
        [DataMember(Name = "isLittleEndianWords", IsRequired = true)]
        public bool IsLittleEndianWords { get; set; } = true;

        /// <summary>
        ///     Младение байтами с прямым порядком.
        /// </summary>
        [XmlAttribute]
        [DataMember(Name = "isLittleEndian")]
        public bool IsLittleEndian { get; set; }
        #endregion
    }
}
