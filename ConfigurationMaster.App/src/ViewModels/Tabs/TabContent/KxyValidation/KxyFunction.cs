/*
 * Validates a compressor and condenser setup and assigns each enabled digital input and output to
 * a sequential module slot. Callers set Enable and the Conf_ properties, call Execute, then read
 * IsBadConf, Need_PRM and the Map_ and Name_ properties. Execute decodes the bit flags and sets
 * one IsBadConf bit for each forbidden combination. It then numbers inputs and outputs in a fixed
 * order, requests the expansion module above 8 slots, treats more than 16 as bad, and clears every
 * mapping if any bit is set. The private arrays and counters are fields shared across calls of
 * Execute.
 */
namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.KxyValidation
{
    /// <summary>
    /// Map_DI_n and Map_DO_n give the slot assigned to fixed position n, or 0 when that position is
    /// unused. Name_DI_n and Name_DO_n give, for slot n, the position it carries, so each pair is
    /// the inverse of the other.
    /// </summary>
    public class KxyFunction
    {
        public bool Enable { get; set; }
        /// <summary>
        /// Bit 0 marks a compressor part and bit 1 a condenser part. Execute flags 0 as bad bit 1,
        /// and with value 2 (condenser only) enabling anti-bay sets bad bit 11.
        /// </summary>
        public uint Conf_schemeType { get; set; }
        public uint Conf_gasType { get; set; }
        /// <summary>
        /// Drives both passes. Compressor j uses input positions up to 4j, so counts above 16 index
        /// past the 65-entry arrays and throw IndexOutOfRangeException.
        /// </summary>
        public uint Conf_compressorsCount { get; set; }
        /// <summary>
        /// Modes 3 and 4 add dump outputs per compressor, and mode 4 gives them only to the first
        /// compressor. Mode 0 with a compressor part sets bad bit 3.
        /// </summary>
        public uint Conf_compMode { get; set; }
        public bool Conf_compIsUseRLP { get; set; }
        public bool Conf_compIsUseRHP { get; set; }
        public bool Conf_compIsUseOilSecure { get; set; }
        public uint Conf_firstAIType { get; set; }
        public uint Conf_secondAIType { get; set; }
        public uint Conf_thirdAItype { get; set; }
        public uint Conf_foursAIType { get; set; }
        /// <summary>
        /// Read only when bit 1 of Conf_schemeType is set.
        /// </summary>
        public uint Conf_condensatorsCount { get; set; }
        /// <summary>
        /// True gives each condenser its own input; false allocates one shared input for all
        /// condensers.
        /// </summary>
        public bool Conf_condSecureType { get; set; }
        /// <summary>
        /// Bit 0 enables the general high-pressure input (position 42) and bit 1 the general
        /// low-pressure input (position 43).
        /// </summary>
        public uint Conf_generalSecurePressure { get; set; }
        public bool Conf_runButtonIsUse { get; set; }
        /// <summary>
        /// Any nonzero value in these four properties enables the matching input at positions 45 to
        /// 48.
        /// </summary>
        public uint Conf_extraNotifyFirst { get; set; }
        public uint Conf_extraNotifySecond { get; set; }
        public uint Conf_extraNotifyThird { get; set; }
        public uint Conf_extraNotifyFours { get; set; }
        /// <summary>
        /// Only bit 1 is read; it enables the offset button input at position 49.
        /// </summary>
        public uint Conf_offsetMode { get; set; }
        public bool Conf_fireSecure { get; set; }
        public bool Conf_set_mode_Cond_SP { get; set; }
        /// <summary>
        /// Used as the number of extra outputs per compressor, but only when Conf_compMode is above
        /// 2.
        /// </summary>
        public uint Conf_compDumpCount { get; set; }
        /// <summary>
        /// Bit 1 selects FC mode and bit 0 is read into conf_condModeIsStage. Mode 0 with a
        /// condenser part sets bad bit 4.
        /// </summary>
        public uint Conf_condMode { get; set; }
        /// <summary>
        /// Matters only in FC mode: when false, condenser 1 gets no output slot.
        /// </summary>
        public bool Conf_condFirstStepOIsUse { get; set; }
        public bool Conf_isUseAlarmRelay { get; set; }
        /// <summary>
        /// Any nonzero value enables the thermostat output. Values 1, 2 and 3 also enter the analog
        /// input checks.
        /// </summary>
        public uint Conf_thermostateInputNum { get; set; }
        public bool Conf_isUseAntiBay { get; set; }
        public uint Conf_overHeatControlType { get; set; }

        /// <summary>
        /// True when inputs or outputs use more than 8 slots. Forced to false whenever the
        /// configuration is bad.
        /// </summary>
        public bool Need_PRM { get; set; }
        /// <summary>
        /// Bitmask of failed checks, bits 1 to 12; 0 means valid. Bit 0 is never set.
        /// </summary>
        public uint IsBadConf { get; set; }

        /// <summary>
        /// Indexed by fixed input position 1 to 50; index 0 is never used.
        /// </summary>
        private readonly uint[] arrMapDI = new uint[65];
        /// <summary>
        /// Written only at the end of Execute and never read by it, so assigning these from outside
        /// does not affect the next run.
        /// </summary>
        public uint Map_DI_1 { get; set; }
        public uint Map_DI_2 { get; set; }
        public uint Map_DI_3 { get; set; }
        public uint Map_DI_4 { get; set; }
        public uint Map_DI_5 { get; set; }
        public uint Map_DI_6 { get; set; }
        public uint Map_DI_7 { get; set; }
        public uint Map_DI_8 { get; set; }
        public uint Map_DI_9 { get; set; }
        public uint Map_DI_10 { get; set; }
        public uint Map_DI_11 { get; set; }
        public uint Map_DI_12 { get; set; }
        public uint Map_DI_13 { get; set; }
        public uint Map_DI_14 { get; set; }
        public uint Map_DI_15 { get; set; }
        public uint Map_DI_16 { get; set; }
        public uint Map_DI_17 { get; set; }
        public uint Map_DI_18 { get; set; }
        public uint Map_DI_19 { get; set; }
        public uint Map_DI_20 { get; set; }
        public uint Map_DI_21 { get; set; }
        public uint Map_DI_22 { get; set; }
        public uint Map_DI_23 { get; set; }
        public uint Map_DI_24 { get; set; }
        public uint Map_DI_25 { get; set; }
        public uint Map_DI_26 { get; set; }
        public uint Map_DI_27 { get; set; }
        public uint Map_DI_28 { get; set; }
        public uint Map_DI_29 { get; set; }
        public uint Map_DI_30 { get; set; }
        public uint Map_DI_31 { get; set; }
        public uint Map_DI_32 { get; set; }
        public uint Map_DI_33 { get; set; }
        public uint Map_DI_34 { get; set; }
        public uint Map_DI_35 { get; set; }
        public uint Map_DI_36 { get; set; }
        public uint Map_DI_37 { get; set; }
        public uint Map_DI_38 { get; set; }
        public uint Map_DI_39 { get; set; }
        public uint Map_DI_40 { get; set; }
        public uint Map_DI_41 { get; set; }
        public uint Map_DI_42 { get; set; }
        public uint Map_DI_43 { get; set; }
        public uint Map_DI_44 { get; set; }
        public uint Map_DI_45 { get; set; }
        public uint Map_DI_46 { get; set; }
        public uint Map_DI_47 { get; set; }
        public uint Map_DI_48 { get; set; }
        public uint Map_DI_49 { get; set; }
        public uint Map_DI_50 { get; set; }

        /// <summary>
        /// Indexed by output position; Execute fills positions 1 to 43.
        /// </summary>
        private readonly uint[] arrMapDO = new uint[65];
        public uint Map_DO_1 { get; set; }
        public uint Map_DO_2 { get; set; }
        public uint Map_DO_3 { get; set; }
        public uint Map_DO_4 { get; set; }
        public uint Map_DO_5 { get; set; }
        public uint Map_DO_6 { get; set; }
        public uint Map_DO_7 { get; set; }
        public uint Map_DO_8 { get; set; }
        public uint Map_DO_9 { get; set; }
        public uint Map_DO_10 { get; set; }
        public uint Map_DO_11 { get; set; }
        public uint Map_DO_12 { get; set; }
        public uint Map_DO_13 { get; set; }
        public uint Map_DO_14 { get; set; }
        public uint Map_DO_15 { get; set; }
        public uint Map_DO_16 { get; set; }
        public uint Map_DO_17 { get; set; }
        public uint Map_DO_18 { get; set; }
        public uint Map_DO_19 { get; set; }
        public uint Map_DO_20 { get; set; }
        public uint Map_DO_21 { get; set; }
        public uint Map_DO_22 { get; set; }
        public uint Map_DO_23 { get; set; }
        public uint Map_DO_24 { get; set; }
        public uint Map_DO_25 { get; set; }
        public uint Map_DO_26 { get; set; }
        public uint Map_DO_27 { get; set; }
        public uint Map_DO_28 { get; set; }
        public uint Map_DO_29 { get; set; }
        public uint Map_DO_30 { get; set; }
        public uint Map_DO_31 { get; set; }
        public uint Map_DO_32 { get; set; }
        public uint Map_DO_33 { get; set; }
        public uint Map_DO_34 { get; set; }
        public uint Map_DO_35 { get; set; }
        public uint Map_DO_36 { get; set; }
        public uint Map_DO_37 { get; set; }
        public uint Map_DO_38 { get; set; }
        public uint Map_DO_39 { get; set; }
        public uint Map_DO_40 { get; set; }
        public uint Map_DO_41 { get; set; }
        public uint Map_DO_42 { get; set; }
        public uint Map_DO_43 { get; set; }

        /// <summary>
        /// Indexed by slot number starting at 1; only slots 1 to 16 are published.
        /// </summary>
        private readonly uint[] arrNameDI = new uint[65];
        public uint Name_DI_01 { get; set; }
        public uint Name_DI_02 { get; set; }
        public uint Name_DI_03 { get; set; }
        public uint Name_DI_04 { get; set; }
        public uint Name_DI_05 { get; set; }
        public uint Name_DI_06 { get; set; }
        public uint Name_DI_07 { get; set; }
        public uint Name_DI_08 { get; set; }
        public uint Name_DI_09 { get; set; }
        public uint Name_DI_10 { get; set; }
        public uint Name_DI_11 { get; set; }
        public uint Name_DI_12 { get; set; }
        public uint Name_DI_13 { get; set; }
        public uint Name_DI_14 { get; set; }
        public uint Name_DI_15 { get; set; }
        public uint Name_DI_16 { get; set; }

        /// <summary>
        /// Slot-indexed like arrNameDI; only slots 1 to 16 are published.
        /// </summary>
        private readonly uint[] arrNameDO = new uint[33];
        public uint Name_DO_01 { get; set; }
        public uint Name_DO_02 { get; set; }
        public uint Name_DO_03 { get; set; }
        public uint Name_DO_04 { get; set; }
        public uint Name_DO_05 { get; set; }
        public uint Name_DO_06 { get; set; }
        public uint Name_DO_07 { get; set; }
        public uint Name_DO_08 { get; set; }
        public uint Name_DO_09 { get; set; }
        public uint Name_DO_10 { get; set; }
        public uint Name_DO_11 { get; set; }
        public uint Name_DO_12 { get; set; }
        public uint Name_DO_13 { get; set; }
        public uint Name_DO_14 { get; set; }
        public uint Name_DO_15 { get; set; }
        public uint Name_DO_16 { get; set; }

        /// <summary>
        /// Loop counters kept as fields and reset at the start of Execute.
        /// </summary>
        private uint j;
        private uint h;
        private uint k;
        /// <summary>
        /// Collects the check bits before they are copied to IsBadConf.
        /// </summary>
        private uint isBad;

        /// <summary>
        /// Running slot counter. After the input pass it holds the number of inputs used; it is
        /// then reset and counts outputs.
        /// </summary>
        private uint slotID;

        private bool isCompressor;
        private bool isCondensator;

        private bool isGeneralHPUse;
        private bool isGeneralLPUse;
        private bool isOffsetButtonUse;

        private bool conf_DumpOnlyOne;
        private bool conf_UDumpsIndividual;
        private bool conf_isUseThermostate;
        private bool conf_condModeIsFC;
        private bool conf_condModeIsStage;
        

        /// <summary>
        /// Tests bit n. Value 6 has bits 1 and 2 set, so Bit(6, 1) is true and Bit(6, 0) is false.
        /// </summary>
        private static bool Bit(uint value, int n)
        {
            return ((value >> n) & 1) == 1;
        }

        /// <summary>
        /// Sets or clears bit n in place. For n = 11 and set, value gains 2048.
        /// </summary>
        private static void SetBit(ref uint value, int n, bool set)
        {
            if (set)
            {
                value = value | (uint)(1 << n);
            }
            else
            {
                value = value & ~((uint)(1 << n));
            }
        }

        public void Execute()
        {
            slotID = 0;
            j = 0;
            // h must be cleared on each run. It is reassigned only when Conf_compMode is above 2,
            // and the output pass uses it as the dump count for each compressor.
            h = 0;
            k = 0;

            isBad = 0;
            isCompressor = Bit(Conf_schemeType, 0);
            isCondensator = Bit(Conf_schemeType, 1);
            isGeneralHPUse = Bit(Conf_generalSecurePressure, 0);
            isGeneralLPUse = Bit(Conf_generalSecurePressure, 1);
            isOffsetButtonUse = Bit(Conf_offsetMode, 1);

            conf_condModeIsFC = Bit(Conf_condMode, 1);
            conf_condModeIsStage = Bit(Conf_condMode, 0);
            conf_DumpOnlyOne = Conf_compMode == 4;
            conf_UDumpsIndividual = Conf_compMode == 3;

            conf_isUseThermostate = Conf_thermostateInputNum > 0;

            // When Enable is false, no check or allocation runs. IsBadConf becomes 0, Need_PRM
            // keeps its old value, and the published maps repeat the arrays from the last enabled
            // run.
            if (Enable)
            {
                /// проверки на запрещенные конфигурации
                SetBit(ref isBad, 1, Conf_schemeType == 0);
                // Each check below writes its bit every run, so a bit from an earlier run cannot
                // linger.
                SetBit(ref isBad, 2, Conf_gasType == 0);
                SetBit(ref isBad, 3, isCompressor && Conf_compMode == 0);
                SetBit(ref isBad, 4, isCondensator && Conf_condMode == 0);

                // Third analog input type 3 clashes with a compressor part or with thermostat
                // input 2.
                SetBit(ref isBad, 7, (Conf_thirdAItype == 3) && (isCompressor || Conf_thermostateInputNum == 2));
                // Fourth analog input type 3 clashes with a condenser part or with thermostat
                // input 3.
                SetBit(ref isBad, 8, (Conf_foursAIType == 3) && (isCondensator || Conf_thermostateInputNum == 3));
                // Second analog input type 0 is rejected when thermostat input 1 is chosen or any
                // overheat control type is set.
                SetBit(ref isBad, 9, ((Conf_secondAIType == 0) && (Conf_thermostateInputNum == 1)) || ((Conf_secondAIType == 0) && (Conf_overHeatControlType != 0)));
                // код 9. ДВ не может  использоваться для контроля отдельных конденсаторов, если термостатирование использует другой вход.
                SetBit(ref isBad, 10, (Conf_firstAIType == 0) && (Conf_set_mode_Cond_SP));
                SetBit(ref isBad, 11, Conf_isUseAntiBay && (Conf_schemeType == 2));
                // Overheat control types 2 and 3 require anti-bay. For example, overheat type 2
                // without anti-bay sets bit 12, which is 4096.
                SetBit(ref isBad, 12, ((Conf_overHeatControlType > 1) && (Conf_overHeatControlType < 4) && (!Conf_isUseAntiBay)));

                // При конфигурации только КУЭ нельзя использовать защиту по байпасу
                // Выбранный источник защиты по превышению температуры требует использования регулирования по байпасу!!!

                for (uint i = 1; i <= 16; i++)
                {
                    // Clears the slot-to-position tables for slots 1 to 16 before numbering
                    // starts.
                    arrNameDI[i] = 0;
                    arrNameDO[i] = 0;
                }

                for (uint i = 1; i <= 49; i++)
                {
                    // Clears the position tables, so positions whose branch is skipped read 0.
                    // This covers compressors beyond a smaller new count.
                    arrMapDI[i] = 0;
                    arrMapDO[i] = 0;
                }

                /// корректировка  краткой структуры
                ///	компресоры
                if (isCompressor)
                {
                    // Compressor j owns input positions 4j-3 to 4j: main, RLP, RHP and oil
                    // protection. Two compressors with only RLP give positions 1, 2, 5 and 6 slots
                    // 1 to 4, while positions 3, 4, 7 and 8 stay 0.
                    for (j = 1; j <= Conf_compressorsCount; j++)
                    {
                        slotID = slotID + 1;
                        arrMapDI[4 * (j - 1) + 1] = slotID;
                        // Records the reverse link from slot to position, the same value as the
                        // position index above.
                        arrNameDI[slotID] = 4 * j - 3;

                        if (Conf_compIsUseRLP)
                        {
                            slotID = slotID + 1;
                            arrMapDI[4 * (j - 1) + 2] = slotID;
                            arrNameDI[slotID] = 4 * j - 2;
                        }
                        else
                        {
                            arrMapDI[4 * (j - 1) + 2] = 0;
                        }

                        if (Conf_compIsUseRHP)
                        {
                            slotID = slotID + 1;
                            arrMapDI[4 * (j - 1) + 3] = slotID;
                            arrNameDI[slotID] = 4 * j - 1;
                        }
                        else
                        {
                            arrMapDI[4 * (j - 1) + 3] = 0;
                        }

                        if (Conf_compIsUseOilSecure)
                        {
                            slotID = slotID + 1;
                            arrMapDI[4 * (j - 1) + 4] = slotID;
                            arrNameDI[slotID] = 4 * j;
                        }
                        else
                        {
                            arrMapDI[4 * (j - 1) + 4] = 0;
                        }
                    }
                }

                ///конденсаторы
                if (isCondensator && (Conf_condensatorsCount > 0))
                {
                    for (j = 1; j <= Conf_condensatorsCount; j++)
                    {
                        // When true, condenser j takes position 33+j. When false, one shared input
                        // at position 33 is allocated and the loop ends after its first pass.
                        if (Conf_condSecureType)
                        {
                            slotID = slotID + 1;
                            arrMapDI[33 + j] = slotID;
                            arrNameDI[slotID] = 33 + j;
                        }
                        else
                        {
                            slotID = slotID + 1;
                            arrMapDI[33] = slotID;
                            arrNameDI[slotID] = 33;
                            break;
                        }
                    }
                }

                //общие для КУЭ 
                if (isGeneralHPUse)
                {
                    // Positions 42 to 50 are single fixed inputs. Each takes the next slot only
                    // when its option is on, in the order below, so later inputs shift down when
                    // earlier ones are off.
                    slotID = slotID + 1;
                    arrMapDI[42] = slotID;
                    arrNameDI[slotID] = 42;
                }
                else
                {
                    arrMapDI[42] = 0;
                }

                if (isGeneralLPUse)
                {
                    slotID = slotID + 1;
                    arrMapDI[43] = slotID;
                    arrNameDI[slotID] = 43;
                }
                else
                {
                    arrMapDI[43] = 0;
                }

                //кнопка ПУСК
                if (Conf_runButtonIsUse)
                {
                    slotID = slotID + 1;
                    arrMapDI[44] = slotID;
                    arrNameDI[slotID] = 44;
                }
                else
                {
                    arrMapDI[44] = 0;
                }

                //извещатели
                if (Conf_extraNotifyFirst > 0)
                {
                    slotID = slotID + 1;
                    arrMapDI[45] = slotID;
                    arrNameDI[slotID] = 45;
                }
                else
                {
                    arrMapDI[45] = 0;
                }

                if (Conf_extraNotifySecond > 0)
                {
                    slotID = slotID + 1;
                    arrMapDI[46] = slotID;
                    arrNameDI[slotID] = 46;
                }
                else
                {
                    arrMapDI[46] = 0;
                }

                if (Conf_extraNotifyThird > 0)
                {
                    slotID = slotID + 1;
                    arrMapDI[47] = slotID;
                    arrNameDI[slotID] = 47;
                }
                else
                {
                    arrMapDI[47] = 0;
                }

                if (Conf_extraNotifyFours > 0)
                {
                    slotID = slotID + 1;
                    arrMapDI[48] = slotID;
                    arrNameDI[slotID] = 48;
                }
                else
                {
                    arrMapDI[48] = 0;
                }

                //смещение
                if (isOffsetButtonUse)
                {
                    slotID = slotID + 1;
                    arrMapDI[49] = slotID;
                    arrNameDI[slotID] = 49;
                }
                else
                {
                    arrMapDI[49] = 0;
                }

                //датчик огня
                if (Conf_fireSecure)
                {
                    slotID = slotID + 1;
                    arrMapDI[50] = slotID;
                    arrNameDI[slotID] = 50;
                }
                else
                {
                    arrMapDI[50] = 0;
                }

                // slotID now equals the number of inputs used. Nine or more needs the expansion
                // module; seventeen or more sets bad bit 6.
                Need_PRM = slotID > 8;
                SetBit(ref isBad, 6, (slotID > 16));

                // Output slots are numbered from 1 again, independently of inputs.
                slotID = 0;

                if (isCompressor)
                {
                    // In modes 3 and 4 each compressor gets Conf_compDumpCount extra outputs. In
                    // other modes h stays 0, giving one output per compressor.
                    if (Conf_compMode > 2)
                    {
                        h = Conf_compDumpCount;
                    }

                    for (j = 1; j <= Conf_compressorsCount; j++)
                    {
                        for (k = 0; k <= h; k++)
                        {
                            slotID = slotID + 1;
                            // j + 3(j-1) + k equals 4j-3+k, the value also written to the name
                            // table. In mode 4 with dump count 2 and two compressors, positions 1
                            // to 3 map to slots 1 to 3. Then only position 5 maps to slot 4,
                            // because h drops to 0 after the first compressor.
                            arrMapDO[j + 3 * (j - 1) + k] = slotID;
                            arrNameDO[slotID] = 4 * j - 3 + k;
                        }

                        // Only mode 4 sets this flag, so in mode 3 every compressor keeps the full
                        // dump count.
                        if (conf_DumpOnlyOne) h = 0;
                    }
                }

                if (isCondensator)
                {
                    for (j = 1; j <= Conf_condensatorsCount; j++)
                    {
                        // In FC mode without the first-step output, condenser 1 gets no slot.
                        // Condensers 2 onward still use their own positions.
                        if (conf_condModeIsFC && !Conf_condFirstStepOIsUse && j == 1)
                        {
                            arrMapDO[j + 32] = 0;
                        }
                        else
                        {
                            slotID = slotID + 1;
                            // Condenser j uses output position 32+j.
                            arrMapDO[j + 32] = slotID;
                            arrNameDO[slotID] = j + 32;
                        }
                    }
                }

                if (conf_isUseThermostate)
                {
                    // Positions 41, 42 and 43 hold the thermostat, anti-bay and alarm relay
                    // outputs, allocated in that order after the condensers.
                    slotID = slotID + 1;
                    arrMapDO[41] = slotID;
                    arrNameDO[slotID] = 41;
                }
                else
                {
                    arrMapDO[41] = 0;
                }

                if (Conf_isUseAntiBay)
                {
                    slotID = slotID + 1;
                    arrMapDO[42] = slotID;
                    arrNameDO[slotID] = 42;
                }
                else
                {
                    arrMapDO[42] = 0;
                }

                if (Conf_isUseAlarmRelay)
                {
                    slotID = slotID + 1;
                    arrMapDO[43] = slotID;
                    arrNameDO[slotID] = 43;
                }
                else
                {
                    arrMapDO[43] = 0;
                }

                // Keeps the input result, so the module is requested if either pass used more than
                // 8 slots. More than 16 outputs sets bit 5.
                Need_PRM = Need_PRM || (slotID > 8);
                SetBit(ref isBad, 5, (slotID > 16));

                if (isBad > 0)
                {
                    // Any failed check clears the module request and every mapping, so no partial
                    // assignment is published.
                    Need_PRM = false;
                    for (j = 1; j <= 50; j++)
                    {
                        arrMapDI[j] = 0;
                        arrMapDO[j] = 0;
                    }

                    for (uint i = 1; i <= 16; i++)
                    {
                        arrNameDI[i] = 0;
                        arrNameDO[i] = 0;
                    }
                }
            }

            // Publishing runs whether or not Enable is set.
            IsBadConf = isBad;

            // Copies input positions 1 to 50 into the matching properties; index n feeds Map_DI_n.
            Map_DI_1 = arrMapDI[1];
            Map_DI_2 = arrMapDI[2];
            Map_DI_3 = arrMapDI[3];
            Map_DI_4 = arrMapDI[4];
            Map_DI_5 = arrMapDI[5];
            Map_DI_6 = arrMapDI[6];
            Map_DI_7 = arrMapDI[7];
            Map_DI_8 = arrMapDI[8];
            Map_DI_9 = arrMapDI[9];
            Map_DI_10 = arrMapDI[10];
            Map_DI_11 = arrMapDI[11];
            Map_DI_12 = arrMapDI[12];
            Map_DI_13 = arrMapDI[13];
            Map_DI_14 = arrMapDI[14];
            Map_DI_15 = arrMapDI[15];
            Map_DI_16 = arrMapDI[16];
            Map_DI_17 = arrMapDI[17];
            Map_DI_18 = arrMapDI[18];
            Map_DI_19 = arrMapDI[19];
            Map_DI_20 = arrMapDI[20];
            Map_DI_21 = arrMapDI[21];
            Map_DI_22 = arrMapDI[22];
            Map_DI_23 = arrMapDI[23];
            Map_DI_24 = arrMapDI[24];
            Map_DI_25 = arrMapDI[25];
            Map_DI_26 = arrMapDI[26];
            Map_DI_27 = arrMapDI[27];
            Map_DI_28 = arrMapDI[28];
            Map_DI_29 = arrMapDI[29];
            Map_DI_30 = arrMapDI[30];
            Map_DI_31 = arrMapDI[31];
            Map_DI_32 = arrMapDI[32];
            Map_DI_33 = arrMapDI[33];
            Map_DI_34 = arrMapDI[34];
            Map_DI_35 = arrMapDI[35];
            Map_DI_36 = arrMapDI[36];
            Map_DI_37 = arrMapDI[37];
            Map_DI_38 = arrMapDI[38];
            Map_DI_39 = arrMapDI[39];
            Map_DI_40 = arrMapDI[40];
            Map_DI_41 = arrMapDI[41];
            Map_DI_42 = arrMapDI[42];
            Map_DI_43 = arrMapDI[43];
            Map_DI_44 = arrMapDI[44];
            Map_DI_45 = arrMapDI[45];
            Map_DI_46 = arrMapDI[46];
            Map_DI_47 = arrMapDI[47];
            Map_DI_48 = arrMapDI[48];
            Map_DI_49 = arrMapDI[49];
            Map_DI_50 = arrMapDI[50];

            // Only the first 16 input slots are published.
            Name_DI_01 = arrNameDI[1];
            Name_DI_02 = arrNameDI[2];
            Name_DI_03 = arrNameDI[3];
            Name_DI_04 = arrNameDI[4];
            Name_DI_05 = arrNameDI[5];
            Name_DI_06 = arrNameDI[6];
            Name_DI_07 = arrNameDI[7];
            Name_DI_08 = arrNameDI[8];
            Name_DI_09 = arrNameDI[9];
            Name_DI_10 = arrNameDI[10];
            Name_DI_11 = arrNameDI[11];
            Name_DI_12 = arrNameDI[12];
            Name_DI_13 = arrNameDI[13];
            Name_DI_14 = arrNameDI[14];
            Name_DI_15 = arrNameDI[15];
            Name_DI_16 = arrNameDI[16];

            // Output positions 1 to 43 are published; the bad-result loop also zeroes 44 to 50,
            // which have no property.
            Map_DO_1 = arrMapDO[1];
            Map_DO_2 = arrMapDO[2];
            Map_DO_3 = arrMapDO[3];
            Map_DO_4 = arrMapDO[4];
            Map_DO_5 = arrMapDO[5];
            Map_DO_6 = arrMapDO[6];
            Map_DO_7 = arrMapDO[7];
            Map_DO_8 = arrMapDO[8];
            Map_DO_9 = arrMapDO[9];
            Map_DO_10 = arrMapDO[10];

            Map_DO_11 = arrMapDO[11];
            Map_DO_12 = arrMapDO[12];
            Map_DO_13 = arrMapDO[13];
            Map_DO_14 = arrMapDO[14];
            Map_DO_15 = arrMapDO[15];
            Map_DO_16 = arrMapDO[16];
            Map_DO_17 = arrMapDO[17];
            Map_DO_18 = arrMapDO[18];
            Map_DO_19 = arrMapDO[19];
            Map_DO_20 = arrMapDO[20];

            Map_DO_21 = arrMapDO[21];
            Map_DO_22 = arrMapDO[22];
            Map_DO_23 = arrMapDO[23];
            Map_DO_24 = arrMapDO[24];
            Map_DO_25 = arrMapDO[25];
            Map_DO_26 = arrMapDO[26];
            Map_DO_27 = arrMapDO[27];
            Map_DO_28 = arrMapDO[28];
            Map_DO_29 = arrMapDO[29];
            Map_DO_30 = arrMapDO[30];

            Map_DO_31 = arrMapDO[31];
            Map_DO_32 = arrMapDO[32];
            Map_DO_33 = arrMapDO[33];
            Map_DO_34 = arrMapDO[34];
            Map_DO_35 = arrMapDO[35];
            Map_DO_36 = arrMapDO[36];
            Map_DO_37 = arrMapDO[37];
            Map_DO_38 = arrMapDO[38];
            Map_DO_39 = arrMapDO[39];
            Map_DO_40 = arrMapDO[40];

            Map_DO_41 = arrMapDO[41];
            Map_DO_42 = arrMapDO[42];
            Map_DO_43 = arrMapDO[43];

            // Only the first 16 output slots are published.
            Name_DO_01 = arrNameDO[1];
            Name_DO_02 = arrNameDO[2];
            Name_DO_03 = arrNameDO[3];
            Name_DO_04 = arrNameDO[4];
            Name_DO_05 = arrNameDO[5];
            Name_DO_06 = arrNameDO[6];
            Name_DO_07 = arrNameDO[7];
            Name_DO_08 = arrNameDO[8];
            Name_DO_09 = arrNameDO[9];
            Name_DO_10 = arrNameDO[10];
            Name_DO_11 = arrNameDO[11];
            Name_DO_12 = arrNameDO[12];
            Name_DO_13 = arrNameDO[13];
            Name_DO_14 = arrNameDO[14];
            Name_DO_15 = arrNameDO[15];
            Name_DO_16 = arrNameDO[16];
        }
    }
}
