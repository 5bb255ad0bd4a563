/*
 * Assigns signal descriptions to the discrete and analog input and output ports of a set of
 * devices, and brings expansion modules into use as free ports run out. The constructor wraps
 * eight devices, initialises and disconnects each one, then connects only BRIDATRA. Execute fills
 * DI, AI, DO and AO ports in that order. Each Calculate method reads wizard answers through v and,
 * for each rule that holds, asks a GetNext method for a free port and writes a localized text into
 * it. The GetNext methods count filled ports and connect further devices at set counts, so
 * connection state and filled ports carry over from one pass to the next.
 */
using ConfigurationMaster.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection
{
    public class MellelixConnectionLogic
    {
        /// <summary>
        /// Source of the answers read by v, both the requested parameter and the arm number in
        /// parametr3.
        /// </summary>
        private readonly WizardRoot _wizardRoot;

        /// <summary>
        /// Функция словаря
        /// </summary>
        private readonly MellelixConnectionFunctionDictionary _textData;

        /// <summary>
        /// ToList builds a new list on each call, but it holds the same DeviceConnection objects as
        /// _deviceList, so changes made through them reach this class.
        /// </summary>
        public List<DeviceConnection> DeviceConnections => _deviceList.ToList();

        /// <summary>
        /// The only device connected at construction. The other seven stay disconnected until a
        /// GetNext method reaches one of its thresholds.
        /// </summary>
        private DeviceConnection BRIDATRA { get; } = new DeviceConnection(new BRIDATRA(), true);

        private DeviceConnection ПРМ_24_1 { get; } = new DeviceConnection(new ПРМ_24_1_Device(), false);

        private DeviceConnection ПРМ_24_2 { get; } = new DeviceConnection(new ПРМ_24_2_Device(), false);
        
        private DeviceConnection МВ110_8ДФ { get; } = new DeviceConnection(new МВ110_8ДФ(), false);
       
        private DeviceConnection МВ110_224_2А { get; } = new DeviceConnection(new МВ110_224_2А(), false);

        private DeviceConnection МУ110_16Р { get; } = new DeviceConnection(new МУ110_16Р(), false);
        
        private DeviceConnection МУ110_32Р { get; } = new DeviceConnection(new МУ110_32Р(), false);

        private DeviceConnection МУ110_224_6У { get; } = new DeviceConnection(new МУ110_224_6У(), false);

        /// <summary>
        /// Array order decides which device a free port comes from. Every GetNext method scans
        /// connected devices from index 0 upward, so BRIDATRA's ports are used before any expansion
        /// module's.
        /// </summary>
        private readonly DeviceConnection[] _deviceList = new DeviceConnection[8];

        public MellelixConnectionLogic(WizardRoot wizardRoot)
        {
            _wizardRoot = wizardRoot;

            _textData = new MellelixConnectionFunctionDictionary(WizardRoot.Localization.Language);

            // An instance field initializer cannot refer to the device properties, so the array is
            // filled here, in the order that sets port priority.
            _deviceList[0] = BRIDATRA;
            _deviceList[1] = ПРМ_24_1;
            _deviceList[2] = ПРМ_24_2;
            _deviceList[3] = МВ110_8ДФ;
            _deviceList[4] = МВ110_224_2А;
            _deviceList[5] = МУ110_16Р;
            _deviceList[6] = МУ110_32Р;
            _deviceList[7] = МУ110_224_6У;

            
            // Every device is initialised and then disconnected so that all start from the same
            // state. Connecting BRIDATRA afterwards leaves it as the only source of ports. It gets
            // null where the expansion modules get a wiring note.
            foreach (DeviceConnection device in _deviceList)
            {
                device.Device.Init();
                device.Disconnect();
            }

            BRIDATRA.Connect(null);
        }

        /// <summary>
        /// Выполнить скрипт
        /// </summary>
        public void Execute()
        {

            // The order matters. DI runs first and may connect ПРМ_24_1, AI may connect ПРМ_24_2,
            // and GetNextDo picks its thresholds by which of these is already connected. Nothing
            // here clears earlier texts or connections, so a second call keeps filling from where
            // the first stopped.
            CalculateDiPorts();
            CalculateAiPorts();
            CalculateDoPorts();
            CalculateAoPorts();
        }

        #region count
        /// <summary>
        /// Counts ports with a non-null Text on connected devices only; a port whose Text is null
        /// is free. Each GetNext method counts before choosing, so the count is the number filled
        /// before the current request.
        /// </summary>
        private int GetDiCount() => _deviceList.Where(d => d.IsConnected).ToList().Sum(d => d.Device.Di.Where(di => di.Text != null).ToList().Count);

        private int GetAiCount() => _deviceList.Where(d => d.IsConnected).ToList().Sum(d => d.Device.Ai.Where(di => di.Text != null).ToList().Count);

        private int GetDoCount() => _deviceList.Where(d => d.IsConnected).ToList().Sum(d => d.Device.Do.Where(di => di.Text != null).ToList().Count);

        private int GetAoCount() => _deviceList.Where(d => d.IsConnected).ToList().Sum(d => d.Device.Ao.Where(di => di.Text != null).ToList().Count);
        #endregion
        #region GetNext

        /// <summary>
        /// Получить следующий доступный DI порт
        /// </summary>
        private IoValue GetNextDi()
        {
            // With 8 to 15 DI ports filled, ПРМ_24_1 is connected, and Connect is called again on
            // each such request. At exactly 16, МВ110_8ДФ is added with a note that it goes on RS1
            // of BRIDATRA. Above 16 nothing new is connected.
            if (GetDiCount() >= 8)
            {
                if (GetDiCount() < 16)
                {
                    ПРМ_24_1.Connect(ПРМ_24_1_Device.WarningDescription);
                }
                else if (GetDiCount() == 16)
                {
                    МВ110_8ДФ.Connect(" необходимо подключить к RS1 BRIDATRA");
                }
            }

            // Takes the first free DI port across connected devices in array order. First throws
            // InvalidOperationException when no connected device has a free DI port.
            return _deviceList.Where(d => d.IsConnected).SelectMany(d => d.Device.Di).ToList().First(v => v.Text == null);
        }

        private IoValue GetNextAi()
        {
            // ПРМ_24_2 is connected at exactly 4 filled AI ports and МВ110_224_2А at exactly 8.
            // Equality means each check fires only on the request made at that count.
            if (GetAiCount() == 4)
            {
                ПРМ_24_2.Connect(ПРМ_24_2_Device.WarningDescription);
            }
            else if (GetAiCount() == 8)
            {
                МВ110_224_2А.Connect(" необходимо подключить к RS1 BRIDATRA");
            }
            return _deviceList.Where(d => d.IsConnected).SelectMany(d => d.Device.Ai).ToList().First(v => v.Text == null);
        }

        /// <summary>
        /// Получить следующий доступный DO порт
        /// </summary>
        private IoValue GetNextDo()
        {
            // Counted once, so every check below sees the number of DO ports filled before this
            // request.
            int count = GetDoCount();

            // When neither ПРМ module is on yet, the request made with 8 ports filled connects
            // ПРМ_24_1 and the one made with 16 filled connects ПРМ_24_2.
            if (!ПРМ_24_1.IsConnected && !ПРМ_24_2.IsConnected)
            {
                if (count == 8)
                {
                    ПРМ_24_1.Connect(ПРМ_24_1_Device.WarningDescription);
                }
                if (count == 16) 
                {
                    ПРМ_24_2.Connect(ПРМ_24_2_Device.WarningDescription);
                }
            }

            // When ПРМ_24_1 is already connected, which GetNextDi may have done, ПРМ_24_2 is added
            // at 16 filled DO ports.
            if (ПРМ_24_1.IsConnected && count == 16)
            {
                ПРМ_24_2.Connect(ПРМ_24_2_Device.WarningDescription);
            }

            // When ПРМ_24_2 is already connected, which GetNextAi may have done, ПРМ_24_1 is added
            // at 12 filled DO ports.
            if (ПРМ_24_2.IsConnected && count == 12)
            {
                ПРМ_24_1.Connect(ПРМ_24_1_Device.WarningDescription);
            }

            // The relay modules join at fixed counts whichever ПРМ modules are on: МУ110_16Р at 20
            // filled DO ports and МУ110_32Р at 36.
            if (count == 20)
            {
                МУ110_16Р.Connect(" необходимо подключить к RS1 BRIDATRA");
            } 
            else if (count == 36)
            {
                МУ110_32Р.Connect(" необходимо подключить к RS1 BRIDATRA");
            }

            return _deviceList.Where(d => d.IsConnected).SelectMany(d => d.Device.Do).ToList().First(v => v.Text == null);
        }

        private IoValue GetNextAo()
        {
            // МУ110_224_6У is connected when 3 AO ports are filled. The fourth AO text lands on it
            // if no device earlier in the array has a free AO port.
            if (GetAoCount() == 3)
            {
                МУ110_224_6У.Connect(" необходимо подключить к RS1 BRIDATRA");
            }
            return _deviceList.Where(d => d.IsConnected).SelectMany(d => d.Device.Ao).ToList().First(v => v.Text == null);
        }
        #endregion

        /// <summary>
        /// Выбор параметра по id
        /// </summary>
        /// <param name="parameterId">идентификатор</param>
        /// <returns>Значение параметра</returns>
        private int? v(string parameterId)
        {
            // An unanswered parameter gives null. Lifted comparisons on int? such as > 0, and
            // patterns such as is 1, are false for null, so such a parameter never triggers a
            // port.
            var value = _wizardRoot.GetParameterValueById(parameterId);

            if (value == null)
            {
                return null;
            }

            // The arm number is read directly, not through v. int.Parse throws if that answer is
            // missing or not an integer.
            int numberArm = int.Parse(_wizardRoot.GetParameterValueById("parametr3"));

            var parameter = _wizardRoot.GetParameterById(parameterId);

            // A parameter whose step has a ParentTreeNumber belongs to one arm: the last
            // character, read as a digit, minus one must equal the arm number. Example: a number
            // ending in '2' gives 2 - 1 = 1, so the value is returned only when parametr3 is 1. A
            // non-digit last character makes int.Parse throw.
            if (parameter.Step.ParentTreeNumber != null)
            {
                var parentTreeNumber = parameter.Step.ParentTreeNumber;
                if (int.Parse(parentTreeNumber[parentTreeNumber.Length - 1].ToString()) - 1 != numberArm)
                {
                    return null;
                }
            }

            // int.Parse throws if the stored value is not an integer.
            return int.Parse(value);
        }

        /// <summary>
        /// Вычисление портов DI
        /// </summary>
        private void CalculateDiPorts()
        {
            // The first DI port is always filled with text 1, whatever the answers.
            GetNextDi().Text = _textData.GetText("1");

            if (v("parametr1") is 1)
            {
                GetNextDi().Text = _textData.GetText("2");
            }

            if (v("parametr2") is 1)
            {
                GetNextDi().Text = _textData.GetText("3");
            }

            // parametr3 values 0 and 2 pass here, and 1 and 2 pass in the next rule. With
            // parametr3 = 2, both texts 4 and 5 can be assigned.
            if ((v("parametr7") > 0 ||
                v("parametr32") > 0) &&
                (v("parametr3") is 0 || v("parametr3") is 2) &&
                (v("parametr8") is 1 || v("parametr33") is 1))
            {
                GetNextDi().Text = _textData.GetText("4");
            }

            if ((v("parametr23") > 0 ||
                v("parametr32") > 0) &&
                (v("parametr3") is 1 || v("parametr3") is 2) &&
                (v("parametr24") is 1 || v("parametr33") is 1))
            {
                GetNextDi().Text = _textData.GetText("5");
            }

            // Value 1 of parametr9 or parametr34 takes two DI ports (texts 6 and 7) and value 2
            // takes one (text 8). Both rules fire when the two parameters hold 1 and 2.
            if ((v("parametr9") is 1 || v("parametr34") is 1))
            {
                GetNextDi().Text = _textData.GetText("6");
                GetNextDi().Text = _textData.GetText("7");

            }

            if ((v("parametr9") is 2 || v("parametr34") is 2))
            {
                GetNextDi().Text = _textData.GetText("8");

            } 

            if (v("parametr13") is 1 || v("parametr38") is 1)
            {
                GetNextDi().Text = _textData.GetText("9");
                GetNextDi().Text = _textData.GetText("10");
            }

            if (v("parametr13") is 2 || v("parametr38") is 2)
            {
                GetNextDi().Text = _textData.GetText("11");
            }

            if (v("parametr15") is 2 || v("parametr40") is 2)
            {
                GetNextDi().Text = _textData.GetText("12");
            }

            if (v("parametr18") > 0 || v("parametr43") > 0)
            {
                GetNextDi().Text = _textData.GetText("13");
            }

            if (v("parametr3") is 0 || v("parametr3") is 2)
            {
                GetNextDi().Text = _textData.GetText("14");
            }

            // Three consecutive DI ports, texts 15 to 17. They need the same parametr3 condition
            // as text 14 plus parametr19 or parametr44 equal to 1.
            if ((v("parametr3") is 0 || v("parametr3") is 2) && (v("parametr19") is 1 || v("parametr44") is 1))
            {
                GetNextDi().Text = _textData.GetText("15");
                GetNextDi().Text = _textData.GetText("16");
                GetNextDi().Text = _textData.GetText("17");
            }

            if (v("parametr3") is 1 || v("parametr3") is 2)
            {
                GetNextDi().Text = _textData.GetText("18");
            }

            if (v("parametr27") > 0)
            {
                GetNextDi().Text = _textData.GetText("19");
            }

            // Texts 20 and 21 also require parametr27 above zero, so they are only ever assigned
            // after text 19.
            if (v("parametr27") > 0 && (v("parametr28") is 0  || v("parametr28") is 2))
            {
                GetNextDi().Text = _textData.GetText("20");
            }

            if (v("parametr27") > 0 && v("parametr29") > 0)
            {
                GetNextDi().Text = _textData.GetText("21");
            }


        }

        /// <summary>
        /// Вычисление портов AI
        /// </summary>
        private void CalculateAiPorts()
        {
            // && binds tighter than ||. This reads as: parametr9 > 0, or parametr34 > 0, or
            // parametr15/parametr40 is 1, or (parametr15/parametr40 is 2 and parametr17/parametr42
            // is 0 or 2), or parametr27 > 0, or parametr30 is 1. Any one of these assigns text 22.
            if (v("parametr9") > 0 ||
                v("parametr34") > 0 ||
                v("parametr15") is 1 || v("parametr40") is 1 ||
                (v("parametr15") is 2  || v("parametr40") is 2) &&
                (v("parametr17") is 0 || v("parametr17") is 2 || v("parametr42") is 0 || v("parametr42") is 2) ||
                (v("parametr27") > 0 || v("parametr30") is 1))
            {
                GetNextAi().Text = _textData.GetText("22");
            }

            // Again && binds first. Text 23 is assigned when parametr5 is 1, or when
            // parametr15/parametr40 is 2 together with parametr17/parametr42 equal to 1.
            if (v("parametr5") is 1 || (v("parametr15") is 2  || v("parametr40") is 2) 
                                    && (v("parametr17") is 1 || v("parametr42") is 1))
            {
                GetNextAi().Text = _textData.GetText("23");
            }

            if (v("parametr4") is 1)
            {
                GetNextAi().Text = _textData.GetText("24");
            }

            if (v("parametr9") is 1 || v("parametr34") is 1)
            {
                GetNextAi().Text = _textData.GetText("25");
            }

            if (v("parametr2") is 2)
            {
                GetNextAi().Text = _textData.GetText("26");
            }

            // parametr197 or parametr198 equal to 1 also yields this text, and text 29 below,
            // without any of the parametr13/38 or parametr18/43 answers.
            if (v("parametr13") > 0 || v("parametr38") > 0 || v("parametr197") is 1 || v("parametr198") is 1)
            {
                GetNextAi().Text = _textData.GetText("27");
            }

            if (v("parametr13") is 1 || v("parametr38") is 1)
            {
                GetNextAi().Text = _textData.GetText("28");
            }

            if (v("parametr18") > 0 || v("parametr43") > 0 || v("parametr197") is 1 || v("parametr198") is 1)
            {
                GetNextAi().Text = _textData.GetText("29");
            }

            // parametr28 chooses between texts 30 and 31. Any other value assigns neither, while
            // DI text 20 uses values 0 and 2.
            if (v("parametr27") > 0 && v("parametr28") is 1)
            {
                GetNextAi().Text = _textData.GetText("30");
            }

            if (v("parametr27") > 0 && v("parametr28") is 2)
            {
                GetNextAi().Text = _textData.GetText("31");
            }

        }

        /// <summary>
        /// Вычисление портов DO
        /// </summary>
        private void CalculateDoPorts()
        {
            // The first DO port is always filled with text 32.
            GetNextDo().Text = _textData.GetText("32");
            
            if (v("parametr6") > 0 ||
                v("parametr22") > 0 ||
                v("parametr31") > 0)
            {
                GetNextDo().Text = _textData.GetText("33");
            }

            if ((v("parametr7") > 0 ||
                v("parametr32") > 0) &&
                (v("parametr3") is 0 || v("parametr3") is 2))
            {
                GetNextDo().Text = _textData.GetText("34");
            }

            if ((v("parametr23") > 0 ||
                v("parametr32") > 0) &&
                (v("parametr3") is 1 || v("parametr3") is 2))
            {
                GetNextDo().Text = _textData.GetText("35");
            }

            // parametr10/parametr35 equal to 0 takes two DO ports here, while equal to 1 assigns
            // AO text 78 in CalculateAoPorts.
            if ((v("parametr9") is 1 || v("parametr34") is 1)
                && (v("parametr10") is 0 || v("parametr35") is 0))
            {
                GetNextDo().Text = _textData.GetText("36");
                GetNextDo().Text = _textData.GetText("37");
            }

            if (v("parametr9") is 1 || v("parametr34") is 1)
            {
                GetNextDo().Text = _textData.GetText("38");
            }

            // The next eleven rules form a ladder on parametr12 or parametr37 that adds one port
            // per step above 1. Example: parametr9 = 2 and parametr12 = 4 pass the > 1, > 2 and >
            // 3 checks, giving texts 39, 40 and 41. Twelve or more gives all of texts 39 to 49.
            if ((v("parametr9") is 2 || v("parametr34") is 2)
                && (v("parametr12") > 1 || v("parametr37") > 1))
            {
                GetNextDo().Text = _textData.GetText("39");
            }

            if ((v("parametr9") is 2 || v("parametr34") is 2) 
                && (v("parametr12") > 2 || v("parametr37") > 2))
            {
                GetNextDo().Text = _textData.GetText("40");
            }

            if ((v("parametr9") is 2 || v("parametr34") is 2)
                && (v("parametr12") > 3 || v("parametr37") > 3))
            {
                GetNextDo().Text = _textData.GetText("41");
            }

            if ((v("parametr9") is 2 || v("parametr34") is 2)
                && (v("parametr12") > 4 || v("parametr37") > 4))
            {
                GetNextDo().Text = _textData.GetText("42");
            }

            if ((v("parametr9") is 2 || v("parametr34") is 2) 
                && (v("parametr12") > 5 || v("parametr37") > 5))
            {
                GetNextDo().Text = _textData.GetText("43");
            }

            if ((v("parametr9") is 2 || v("parametr34") is 2) 
                && (v("parametr12") > 6 || v("parametr37") > 6))
            {
                GetNextDo().Text = _textData.GetText("44");
            }

            if ((v("parametr9") is 2 || v("parametr34") is 2)
                && (v("parametr12") > 7 || v("parametr37") > 7))
            {
                GetNextDo().Text = _textData.GetText("45");
            }

            if ((v("parametr9") is 2 || v("parametr34") is 2)
                && (v("parametr12") > 8 || v("parametr37") > 8))
            {
                GetNextDo().Text = _textData.GetText("46");
            }

            if ((v("parametr9") is 2 || v("parametr34") is 2)
                && (v("parametr12") > 9 || v("parametr37") > 9))
            {
                GetNextDo().Text = _textData.GetText("47");
            }

            if ((v("parametr9") is 2 || v("parametr34") is 2)
                && (v("parametr12") > 10 || v("parametr37") > 10))
            {
                GetNextDo().Text = _textData.GetText("48");
            }

            if ((v("parametr9") is 2 || v("parametr34") is 2)
                && (v("parametr12") > 11 || v("parametr37") > 11))
            {
                GetNextDo().Text = _textData.GetText("49");
            }

            // Texts 50 and 51 need parametr14/parametr39 equal to 0. Equal to 1, the same pair
            // yields AO text 80.
            if ((v("parametr13") is 1 || v("parametr38") is 1) 
                && (v("parametr14") is 0 || v("parametr39") is 0))
            {
                GetNextDo().Text = _textData.GetText("50");
                GetNextDo().Text = _textData.GetText("51");
            }

            if (v("parametr13") is 1 || v("parametr38") is 1)
            {
                GetNextDo().Text = _textData.GetText("52");
            }

            if (v("parametr13") is 2 || v("parametr38") is 2)
            {
                GetNextDo().Text = _textData.GetText("53");
            }

            if ((v("parametr15") is 1 || v("parametr40") is 1) 
                && (v("parametr16") is 0 || v("parametr41") is 0))
            {
                GetNextDo().Text = _textData.GetText("54");
                GetNextDo().Text = _textData.GetText("55");
            }

            // parametr17/parametr42 above 0 gives text 56 and above 1 adds text 57, so a value of
            // 2 takes two ports.
            if ((v("parametr15") is 2 || v("parametr40") is 2) 
                && (v("parametr17") > 0 || v("parametr42") > 0))
            {
                GetNextDo().Text = _textData.GetText("56");
            }

            if ((v("parametr15") is 2 || v("parametr40") is 2)
                && (v("parametr17") > 1 || v("parametr42") > 1))
            {
                GetNextDo().Text = _textData.GetText("57");
            }

            if (v("parametr18") > 0 || v("parametr43") > 0)
            {
                GetNextDo().Text = _textData.GetText("58");
            }

            // isFtpLine, isTuTs and is3uu hold parametr3-based conditions that the ladders further
            // down reuse.
            bool isFtpLine = v("parametr3") is 0 || v("parametr3") is 2;
            if (isFtpLine)
            {
                GetNextDo().Text = _textData.GetText("59");
            }

            // The conditional operator binds more loosely than ||. This reads as (parametr3 is 0
            // or 2) ? (parametr19 or parametr44 is 1) : false.
            bool isTuTs = v("parametr3") is 0 || v("parametr3") is 2 ? 
                v("parametr19") is 1 || v("parametr44") is 1 : false;
            if (isTuTs)
            {
                GetNextDo().Text = _textData.GetText("60");
            }

            bool is3uu = v("parametr3") is 1 || v("parametr3") is 2;
            if (is3uu)
            {
                GetNextDo().Text = _textData.GetText("61");
            }

            if ((v("parametr3") is 0 || v("parametr3") is 2) && (v("parametr19") is 1 || v("parametr44") is 1))
            {
                GetNextDo().Text = _textData.GetText("62");
                GetNextDo().Text = _textData.GetText("63");
            }

            // Each ladder below adds one port per step above 1 of its count parameter. Example:
            // with is3uuAnd3uu true and parametr21 = 3, the > 1 and > 2 checks pass, so texts 65
            // and 66 are assigned but not 67.
            bool is3uuAnd3uu = (v("parametr20") is 2 || v("parametr25") is 2 || v("parametr45") is 2) && isFtpLine;
            if (is3uuAnd3uu && (v("parametr21") > 1 || v("parametr26") > 1 || v("parametr46") > 1)) 
            {
                GetNextDo().Text = _textData.GetText("65");
            }

            if (is3uuAnd3uu && (v("parametr21") > 2 || v("parametr26") > 2 || v("parametr46") > 2))
            {
                GetNextDo().Text = _textData.GetText("66");
            }

            if (is3uuAnd3uu && (v("parametr21") > 3 || v("parametr26") > 3 || v("parametr46") > 3))
            {
                GetNextDo().Text = _textData.GetText("67");
            }

            // The same three-step ladder for texts 68 to 70, gated by isTuTs and counted on
            // parametr21 or parametr46.
            bool is3uuAndTuTs = (v("parametr20") is 2 || v("parametr45") is 2) && isTuTs;
            if (is3uuAndTuTs && (v("parametr21") > 1 || v("parametr46") > 1))
            {
                GetNextDo().Text = _textData.GetText("68");
            }

            if (is3uuAndTuTs && (v("parametr21") > 2 || v("parametr46") > 2))
            {
                GetNextDo().Text = _textData.GetText("69");
            }

            if (is3uuAndTuTs && (v("parametr21") > 3 || v("parametr46") > 3))
            {
                GetNextDo().Text = _textData.GetText("70");
            }

            // The same three-step ladder for texts 71 to 73, gated by is3uu and counted on
            // parametr26 or parametr46.
            bool is3uuAnd3uy = (v("parametr25") is 2 || v("parametr45") is 2) && is3uu;
            if (is3uuAnd3uy && (v("parametr26") > 1 || v("parametr46") > 1))
            {
                GetNextDo().Text = _textData.GetText("71");
            }

            if (is3uuAnd3uy && (v("parametr26") > 2 || v("parametr46") > 2))
            {
                GetNextDo().Text = _textData.GetText("72");
            }

            if (is3uuAnd3uy && (v("parametr26") > 3 || v("parametr46") > 3))
            {
                GetNextDo().Text = _textData.GetText("73");
            }

            // With parametr27 above zero, text 74 is always added, and parametr29 adds up to three
            // more. Example: parametr29 = 2 passes > 0 and > 1, giving texts 75 and 76.
            if (v("parametr27") > 0)
            {
                GetNextDo().Text = _textData.GetText("74");
            }

            if (v("parametr27") > 0 && v("parametr29") > 0)
            {
                GetNextDo().Text = _textData.GetText("75");
            }

            if (v("parametr27") > 0 && v("parametr29") > 1)
            {
                GetNextDo().Text = _textData.GetText("76");
            }

            if (v("parametr27") > 0 && v("parametr29") > 2)
            {
                GetNextDo().Text = _textData.GetText("77");
            }

        }

        /// <summary>
        /// Вычисление портов AO
        /// </summary>
        private void CalculateAoPorts()
        {

            // Unlike the DO ladders, each AO rule fills at most one port.
            if ((v("parametr9") is 1 || v("parametr34") is 1) 
                && (v("parametr10") is 1 || v("parametr35") is 1))
            {
                GetNextAo().Text = _textData.GetText("78");
            }

            if (v("parametr9") is 2 || v("parametr34") is 2)
            {
                GetNextAo().Text = _textData.GetText("79");
            }

            if ((v("parametr13") is 1 || v("parametr38") is 1) 
                && (v("parametr14") is 1 || v("parametr39") is 1))
            {
                GetNextAo().Text = _textData.GetText("80");
            }

            if ((v("parametr15") is 1 || v("parametr40") is 1) 
                && (v("parametr16") is 1 || v("parametr41") is 1))
            {
                GetNextAo().Text = _textData.GetText("81");
            }

            if ((v("parametr15") is 2 || v("parametr40") is 2) 
                && (v("parametr17") is 0 || v("parametr42") is 0))
            {
                GetNextAo().Text = _textData.GetText("82");
            }

            // Value 1 of parametr20, parametr25 or parametr45 yields this AO port, while value 2
            // of them feeds the DO ladders.
            if (v("parametr20") is 1 || v("parametr25") is 1 || v("parametr45") is 1)
            {
                GetNextAo().Text = _textData.GetText("83");
            }

            if (v("parametr27") > 0)
            {
                GetNextAo().Text = _textData.GetText("84");
            }

            if (v("parametr30") is 1)
            {
                GetNextAo().Text = _textData.GetText("85");
            }

            // parametr18/parametr43 above 0 already gave DI text 13 and DO text 58. Only value 2
            // adds this AO port.
            if (v("parametr18") is 2 || v("parametr43") is 2)
            {
                GetNextAo().Text = _textData.GetText("86");
            }


        }
    }
}
