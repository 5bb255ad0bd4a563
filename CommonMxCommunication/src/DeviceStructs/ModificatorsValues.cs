/*
 * Defines the header codes of the modificators that describe a parameter or node, each with a
 * fixed length constant where one exists. It maps a header either to that length or to a localized
 * display name. The two lookups cover different sets of headers: GetModificatorLenght knows the
 * fixed-length headers plus NodeLinkNameDeafult, while GetModificatorHumanReadableName knows every
 * name and link name code and the default, minimum and maximum value codes. Any header outside a
 * method's cases throws ArgumentOutOfRangeException.
 */
using System;
using FenleLix.Localization.Properties;

namespace CommonMxCommunication.DeviceStructs
{
    public static class ModificatorsValues
    {
        /// <summary>
        /// Name headers are 0x80 to 0x83 and 0x90, and link name headers are 0xD0 to 0xD3.
        /// GetModificatorHumanReadableName gives each link name header the same text as its name
        /// counterpart; for example, NodeLinkNameRu and NodeNameRu both show the Ru name text.
        /// </summary>
        public const int NodeNameDeafult = 0x80;
        public const int NodeNameEn = 0x81;
        public const int NodeNameRu = 0x82;
        public const int NodeNameDe = 0x83;
        public const int NodeNameEmbedView = 0x90;
        public const int NodeLinkNameDeafult = 0xD0;
        public const int NodeLinkNameEn = 0xD1;
        public const int NodeLinkNameRu = 0xD2;
        public const int NodeLinkNameDe = 0xD3;

        /// <summary>
        /// Only NodeLinkNameDeafult gets this length from GetModificatorLenght; the other name and
        /// link name headers have no case there and throw.
        /// </summary>
        public const int NodeLinkNameLenght = 2;

        /// <summary>
        /// Модификатор значения по умолчанию кодируется заголовком 6 и содержит соответственно диапазону, длине строки и типу
        /// </summary>
        public const int DefaultValue = 0x06;

        /// <summary>
        /// Кодируется заголовком 8 и содержит соответственно диапазону, длине строки и типу
        /// </summary>
        public const int MaxValue = 0x08;

        /// <summary>
        /// Кодируется заголовком 7 и содержит соответственно диапазону, длине строки и типу
        /// </summary>
        public const int MinValue = 0x07;

        /// <summary>
        /// У параметра может быть модификатор разрешений, заголовок 0, длина 1.
        /// </summary>
        public const int AccessRights = 0x00;

        /// <summary>
        /// Первый байт
        /// </summary>
        public const int AccessRightsLenght = 0x01;

        /// <summary>
        /// У параметров может быть модификатор необходимости вывода параметра в журнал, заголовок 0x10, длина 1.
        /// </summary>
        public const int IsArchivated = 0x10;

        /// <summary>
        /// Первый байт
        /// </summary>
        public const int ArchivatedLenght = 0x01;

        /// <summary>
        /// From here on, each header is paired with a Lenght or Length constant holding its fixed
        /// length, which GetModificatorLenght returns for it; for example, ParameterIndex 0x02
        /// yields 2 and UniqueId 0x0D yields 4.
        /// </summary>
        public const int JalmenexHashName = 0x01;
        public const int JalmenexHashNameLenght = 0x04;

        public const int ParameterIndex = 0x02;
        public const int ParameterIndexLenght = 0x02;

        public const int ModbusRegister = 0x03;
        public const int ModbusRegisterLenght = 0x02;

        public const int Password = 0x04;
        public const int PasswordLenght = 0x2;

        public const int FixPointPosition = 0x05;
        public const int FixPointPositionLenght = 0x1;
        
        public const int DesiredView = 0x09;
        public const int DesiredViewLenght = 0x1;

        public const int StringValueNumber = 0x0A;
        public const int StringValueNumberLenght = 0x02;

        public const int CodesysChannel = 0x0B;
        public const int CodesysChannelLenght = 0x01;

        public const int ConfigAccessRights = 0x0C;
        public const int ConfigAccessRightsLength = 0x02;

        public const int UniqueId = 0x0D;
        public const int UniqueIdLength = 0x04;


        /// <summary>
        /// Returns the fixed length for a header through a switch over the constants above.
        /// DefaultValue, MinValue and MaxValue, whose comments tie their content to the parameter's
        /// range, string length and type, have no case here. Like the name headers, they reach the
        /// default branch and throw.
        /// </summary>
        public static int GetModificatorLenght(int header)
        {
            switch (header)
            {
                // Returns the literal 1, the same value as ArchivatedLenght.
                case IsArchivated:
                    return 1;
                case NodeLinkNameDeafult:
                    return NodeLinkNameLenght;
                case AccessRights:
                    return AccessRightsLenght;
                case JalmenexHashName:
                    return JalmenexHashNameLenght;
                case ParameterIndex:
                    return ParameterIndexLenght;
                case ModbusRegister:
                    return ModbusRegisterLenght;
                case Password:
                    return PasswordLenght;
                case FixPointPosition:
                    return FixPointPositionLenght;
                case DesiredView:
                    return DesiredViewLenght;
                case StringValueNumber:
                    return StringValueNumberLenght;
                case CodesysChannel:
                    return CodesysChannelLenght;
                case ConfigAccessRights:
                    return ConfigAccessRightsLength;
                case UniqueId:
                    return UniqueIdLength;
                default:
                    throw new ArgumentOutOfRangeException("header");
            }
        }

        /// <summary>
        /// Maps a header to its display text, taken from the localization Resources class.
        /// </summary>
        public static string GetModificatorHumanReadableName(int header)
        {
            switch (header)
            {
                // Case pairs fall through, so a name header and its link name header share one
                // text.
                case NodeNameDeafult:
                case NodeLinkNameDeafult:
                    return Resources.ConfigurationProtocol_NodeNameDeafultModificator;
                case NodeNameEn:
                case NodeLinkNameEn:
                    return Resources.ConfigurationProtocol_NodeNameEnModificator;
                case NodeNameRu:
                case NodeLinkNameRu:
                    return Resources.ConfigurationProtocol_NodeNameRuModificator;
                case NodeNameDe:
                case NodeLinkNameDe:
                    return Resources.ConfigurationProtocol_NodeNameDeModificator;
                case NodeNameEmbedView:
                    return Resources.ConfigurationProtocol_NodeNameEmbedViewModificator;
                case DefaultValue:
                    return Resources.DefaultValue;
                case MaxValue:
                    return Resources.MaxValue;
                case MinValue:
                    return Resources.MinValue;
                case AccessRights:
                    return Resources.ConfigurationProtocol_AccessRightsModificator;
                case JalmenexHashName:
                    return Resources.ConfigurationProtocol_JalmenexHashNameModificator;
                case ParameterIndex:
                    return Resources.ConfigurationProtocol_ParameterIndexModificator;
                case ModbusRegister:
                    return Resources.ModbusRegisterModificator;
                case Password:
                    return Resources.ConfigurationProtocol_PasswordModificator;
                case FixPointPosition:
                    return Resources.ConfigurationProtocol_FixPointPositionModificator;
                case DesiredView:
                    return Resources.ConfigurationProtocol_PreferedViewModificator;
                case StringValueNumber:
                    return Resources.ConfigurationProtocol_StringValueNumberModificator;
                case CodesysChannel:
                    return Resources.ConfigurationProtocol_CodesysChannelModificator;
                case ConfigAccessRights:
                    return Resources.ConfigurationProtocol_ConfigAccessRightsModificator;
                // IsArchivated and UniqueId have lengths in GetModificatorLenght but no text here,
                // so they end up in this branch.
                default:
                    throw new ArgumentOutOfRangeException("header");
            }
        }
    }
}
