/*
 * Assigns wizard answers to controller channels. Execute fills digital inputs, analog inputs,
 * digital outputs and analog outputs, in that order. Each Calculate method reads answers through
 * GetValue and, for every function that applies, writes a localized function text into the next
 * free channel. The GetNext helpers find the first channel with no text across connected devices
 * in _deviceList order. Before that search, they connect expansion modules once the count of
 * assigned channels reaches fixed thresholds, and attach a wiring note to each. All state lives in
 * the eight DeviceConnection objects, so call order decides which modules are connected and where
 * each function lands.
 */
using System.Collections.Generic;
using System.Linq;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.DeviceConnection;
using ConfigurationMaster.Model;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;

/// <summary>
/// Nothing here clears assigned texts after construction, so a second Execute call keeps appending
/// after the channels the first call filled.
/// </summary>
public class MellelixConnectionLogic : IMellelixConnectionLogic
{
    public const string MasterVersion = "1.1.8";

    /// <summary>
    /// Returns a new list on each read, holding the same DeviceConnection objects in _deviceList
    /// order. Callers see the assigned texts and connection states but cannot reorder the internal
    /// array.
    /// </summary>
    public List<Tabs.TabContent.DeviceConnection.DeviceConnection> DeviceConnections => _deviceList.ToList();
    private readonly WizardRoot _wizardRoot;
    private readonly MellelixConnectionFunctionDictionary _textData;

    /// <summary>
    /// The base controller, and the only device connected after construction. Being first in
    /// _deviceList, its free channels are always handed out before any module's.
    /// </summary>
    private Tabs.TabContent.DeviceConnection.DeviceConnection BRIDATRA { get; } = new(new BRIDATRA(), true);
    /// <summary>
    /// The expansion modules below start disconnected. Only the GetNext helpers connect them, when
    /// a channel count hits a threshold.
    /// </summary>
    private Tabs.TabContent.DeviceConnection.DeviceConnection ПРМ_24_1 { get; } = new(new ПРМ_24_1_Device(), false);
    private Tabs.TabContent.DeviceConnection.DeviceConnection ПРМ_24_2 { get; } = new(new ПРМ_24_2_Device(), false);
    private Tabs.TabContent.DeviceConnection.DeviceConnection МВ110_8ДФ { get; } = new(new МВ110_8ДФ(), false);
    private Tabs.TabContent.DeviceConnection.DeviceConnection МВ110_224_2А { get; } = new(new МВ110_224_2А(), false);

    private Tabs.TabContent.DeviceConnection.DeviceConnection МУ110_16Р { get; } = new(new МУ110_16Р(), false);
    private Tabs.TabContent.DeviceConnection.DeviceConnection МУ110_32Р { get; } = new(new МУ110_32Р(), false);
    private Tabs.TabContent.DeviceConnection.DeviceConnection МУ110_224_6У { get; } = new(new МУ110_224_6У(), false);

    /// <summary>
    /// This fixed order is the search order of every GetNext helper. It is filled slot by slot in
    /// the constructor, so reordering those assignments changes which terminal each function is
    /// given.
    /// </summary>
    private readonly Tabs.TabContent.DeviceConnection.DeviceConnection[] _deviceList =
        new Tabs.TabContent.DeviceConnection.DeviceConnection[8];

    public MellelixConnectionLogic(WizardRoot wizardRoot)
    {
        _wizardRoot = wizardRoot;
        // The text dictionary is built once, from the current language, when the instance is
        // constructed.
        _textData = new MellelixConnectionFunctionDictionary(WizardRoot.Localization.Language);
        _deviceList[0] = BRIDATRA;
        _deviceList[1] = ПРМ_24_1;
        _deviceList[2] = ПРМ_24_2;
        _deviceList[3] = МВ110_8ДФ;
        _deviceList[4] = МВ110_224_2А;
        _deviceList[5] = МУ110_16Р;
        _deviceList[6] = МУ110_32Р;
        _deviceList[7] = МУ110_224_6У;

        // Every device, the base controller included, is initialised and disconnected, and only
        // BRIDATRA is reconnected afterwards. Allocation therefore always starts with just the
        // base controller's channels available.
        foreach (var connection in _deviceList)
        {
            connection.Device.Init();
            connection.Disconnect();
        }

        BRIDATRA.Connect();
    }

    /// <summary>
    /// The order matters. Modules connected while filling inputs stay connected, so their output
    /// channels are already available when CalculateDoPorts runs. GetNextDo also checks which ПРМ
    /// module is connected before choosing its thresholds.
    /// </summary>
    public void Execute()
    {
        CalculateDiPorts();
        CalculateAiPorts();
        CalculateDoPorts();
        CalculateAoPorts();
    }

    #region Utilities

    /// <summary>
    /// Counts only channels that already carry a function text on connected devices; a disconnected
    /// module's channels are ignored. The GetNext helpers compare this count against thresholds
    /// before each assignment.
    /// </summary>
    private int GetDiCount() => _deviceList.Where(d => d.IsConnected)
                                           .Sum(d => d.Device.Di.Where(di => di.Text != null).ToList().Count);

    private int GetAiCount() => _deviceList.Where(d => d.IsConnected)
                                           .Sum(d => d.Device.Ai.Where(di => di.Text != null).ToList().Count);

    private int GetDoCount() => _deviceList.Where(d => d.IsConnected)
                                           .Sum(d => d.Device.Do.Where(di => di.Text != null).ToList().Count);

    private int GetAoCount() => _deviceList.Where(d => d.IsConnected)
                                           .Sum(d => d.Device.Ao.Where(di => di.Text != null).ToList().Count);

    /// <summary>
    /// Each call must be followed by setting Text on the returned channel, because both the count
    /// and the search key off Text being null. Without that assignment the same channel comes back
    /// and no threshold is ever passed.
    /// </summary>
    private IoValue GetNextDi()
    {
        // Example: after eight inputs are assigned, count is 8 and ПРМ_24_1 is connected before
        // the search, so its channels are in the list that First scans. Every count from 8 to 15
        // calls Connect on ПРМ_24_1 again. At exactly 16, МВ110_8ДФ is connected with the note
        // that it must be wired to RS2 on BRIDATRA.
        var count = GetDiCount();
        if (count >= 8)
        {
            if (count < 16)
            {
                ПРМ_24_1.Connect(ПРМ_24_1_Device.WarningDescription);
            }
            else if (count == 16)
            {
                МВ110_8ДФ.Connect(" необходимо подключить к RS2 BRIDATRA");
            }
        }

        // First throws InvalidOperationException when no connected device has a channel without
        // text, so capacity depends on the thresholds above having opened a module in time.
        return _deviceList.Where(d => d.IsConnected)
                          .SelectMany(d => d.Device.Di).Where(v => v.Text == null).ToList().First();
    }

    private IoValue GetNextAi()
    {
        // Thresholds use exact equality, so each module is connected once: ПРМ_24_2 when four
        // analog inputs are taken, МВ110_224_2А when eight are.
        var count = GetAiCount();

        if (count == 4)
        {
            ПРМ_24_2.Connect(ПРМ_24_2_Device.WarningDescription);
        }
        else if (count == 8)
        {
            МВ110_224_2А.Connect(" необходимо подключить к RS2 BRIDATRA");
        }

        return _deviceList.Where(d => d.IsConnected)
                          .SelectMany(d => d.Device.Ai).Where(v => v.Text == null).ToList().First();
    }

    private IoValue GetNextDo()
    {
        // ПРМ_24_1 or ПРМ_24_2 may already be connected by the input passes, and that changes the
        // count at which the other one is added.
        var count = GetDoCount();

        // When neither ПРМ module is connected yet, ПРМ_24_1 joins at eight assigned outputs and
        // ПРМ_24_2 at sixteen.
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

        // With ПРМ_24_1 already present, whether from an input pass or from the block above,
        // ПРМ_24_2 is added at sixteen assigned outputs.
        if (ПРМ_24_1.IsConnected && count == 16)
        {
            ПРМ_24_2.Connect(ПРМ_24_2_Device.WarningDescription);
        }

        // With ПРМ_24_2 present, ПРМ_24_1 is connected at twelve assigned outputs.
        if (ПРМ_24_2.IsConnected && count == 12)
        {
            ПРМ_24_1.Connect(ПРМ_24_1_Device.WarningDescription);
        }

        // The МУ110 output modules follow at exactly 20 and 36 assigned outputs, regardless of
        // which ПРМ modules are present, each with the RS2 wiring note.
        if (count == 20)
        {
            МУ110_16Р.Connect(" необходимо подключить к RS2 BRIDATRA");
        }
        else if (count == 36)
        {
            МУ110_32Р.Connect(" необходимо подключить к RS2 BRIDATRA");
        }

        return _deviceList.Where(d => d.IsConnected)
                          .SelectMany(d => d.Device.Do).Where(v => v.Text == null).ToList().First();
    }

    private IoValue GetNextAo()
    {
        var count = GetAoCount();

        // Analog outputs have a single extra module: МУ110_224_6У joins when three are assigned,
        // so it is connected just before the fourth is requested.
        if (count == 3)
        {
            МУ110_224_6У.Connect(" необходимо подключить к RS2 BRIDATRA");
        }

        return _deviceList.Where(d => d.IsConnected)
                          .SelectMany(d => d.Device.Ao).Where(v => v.Text == null).ToList().First();
    }


    /// <summary>
    /// Returns the integer answer for parameterId, or null when it has no value or belongs to a
    /// step branch other than the one chosen in parametr3. The branch is the last item of the
    /// step's ParentTreeNumber minus one. Example: a last item of 2 gives 1, so the answer counts
    /// only when parametr3 is 1. Every comparison on a null int? is false, so answers from unchosen
    /// branches never add a channel.
    /// </summary>
    private int? GetValue(string parameterId)
    {
        if (_wizardRoot.GetParameterValueById(parameterId) is null) return null;

        // parametr3 is parsed on every call that gets past the null check, so it must hold an
        // integer whenever any other parameter has a value; otherwise int.Parse throws.
        var count = int.Parse(_wizardRoot.GetParameterValueById("parametr3"));
        if (_wizardRoot.GetParameterById(parameterId).Step.ParentTreeNumber is { } number)
        {
            if (int.Parse(number[^1].ToString()) - 1 != count)
            {
                return null;
            }
        }

        return int.Parse(_wizardRoot.GetParameterValueById(parameterId));
    }

    #endregion

    /// <summary>
    /// Text 1 always takes the first digital input, so at least one is used on every run. Each
    /// GetNextDi call takes the next free channel, so the order of the blocks below is the order of
    /// the terminals.
    /// </summary>
    private void CalculateDiPorts()
    {
        GetNextDi().Text =
            _textData.GetText("1");
        if (GetValue("parametr1") == 1)
        {
            GetNextDi().Text =
                _textData.GetText("2");
        }

        if (GetValue("parametr2") == 1)
        {
            GetNextDi().Text =
                _textData.GetText("3");
        }

        // Paired parameters are ORed, so either answer triggers the function. A parametr3 of 2
        // passes both this 0-or-2 test and the 1-or-2 test in the next block, so texts 4 and 5 can
        // both be assigned.
        if (GetValue("parametr7") > 0 || GetValue("parametr32") > 0)
            if (GetValue("parametr3") == 0 || GetValue("parametr3") == 2)
                if (GetValue("parametr8") == 1 || GetValue("parametr33") == 1)
                {
                    GetNextDi().Text =
                        _textData.GetText("4");
                }

        if (GetValue("parametr23") > 0 || GetValue("parametr32") > 0)
            if (GetValue("parametr3") == 1 || GetValue("parametr3") == 2)
                if (GetValue("parametr24") == 1 || GetValue("parametr33") == 1)
                {
                    GetNextDi().Text =
                        _textData.GetText("5");
                }

        // Answer 1 takes two inputs (texts 6 and 7) while answer 2 takes one (text 8). The
        // parametr13/parametr38 blocks below follow the same pattern with texts 9, 10 and 11.
        if (GetValue("parametr9") == 1 || GetValue("parametr34") == 1)
        {
            GetNextDi().Text =
                _textData.GetText("6");
            GetNextDi().Text =
                _textData.GetText("7");
        }

        if (GetValue("parametr9") == 2 || GetValue("parametr34") == 2)
        {
            GetNextDi().Text =
                _textData.GetText("8");
        }

        if (GetValue("parametr13") == 1 || GetValue("parametr38") == 1)
        {
            GetNextDi().Text =
                _textData.GetText("9");
            GetNextDi().Text =
                _textData.GetText("10");
        }

        if (GetValue("parametr13") == 2 || GetValue("parametr38") == 2)
        {
            GetNextDi().Text =
                _textData.GetText("11");
        }

        if (GetValue("parametr15") == 2 || GetValue("parametr40") == 2)
        {
            GetNextDi().Text =
                _textData.GetText("12");
        }

        if (GetValue("parametr18") > 0 || GetValue("parametr43") > 0)
            GetNextDi().Text =
                _textData.GetText("13");

        // Text 14 depends only on parametr3, so every run with parametr3 of 0 or 2 uses an input
        // for it. Text 18 does the same for 1 or 2.
        if (GetValue("parametr3") == 0 || GetValue("parametr3") == 2)
            GetNextDi().Text =
                _textData.GetText("14");

        if (GetValue("parametr3") == 0 || GetValue("parametr3") == 2)
            if (GetValue("parametr19") == 1 || GetValue("parametr44") == 1)
            {
                GetNextDi().Text =
                    _textData.GetText("15");
                GetNextDi().Text =
                    _textData.GetText("16");
                GetNextDi().Text =
                    _textData.GetText("17");
            }

        if (GetValue("parametr3") == 1 || GetValue("parametr3") == 2)
            GetNextDi().Text =
                _textData.GetText("18");

        // The three parametr27 blocks are separate tests. With parametr27 set, text 19 is always
        // assigned, text 20 adds one input when parametr28 is 0 or 2, and text 21 adds one when
        // parametr29 is above zero.
        if (GetValue("parametr27") > 0)
        {
            GetNextDi().Text =
                _textData.GetText("19");
        }

        if (GetValue("parametr27") > 0)
            if (GetValue("parametr28") == 0 || GetValue("parametr28") == 2)
            {
                GetNextDi().Text =
                    _textData.GetText("20");
            }

        if (GetValue("parametr27") > 0)
            if (GetValue("parametr29") > 0)
            {
                GetNextDi().Text =
                    _textData.GetText("21");
            }
    }


    /// <summary>
    /// &amp;&amp; binds tighter than ||, so the parametr15/parametr40 test and the
    /// parametr17/parametr42 test together form one term of this OR. Any single true term assigns
    /// text 22, and only once.
    /// </summary>
    private void CalculateAiPorts()
    {
        if (GetValue("parametr9") > 0 || GetValue("parametr34") > 0 || GetValue("parametr15") == 1 ||
            GetValue("parametr40") == 1 ||
            (GetValue("parametr15") == 2 || GetValue("parametr40") == 2) &&
            (GetValue("parametr17") == 0 || GetValue("parametr17") == 2 ||
             GetValue("parametr42") == 0 || GetValue("parametr42") == 2) ||
            GetValue("parametr27") > 0 || GetValue("parametr30") == 1)
        {
            GetNextAi().Text =
                _textData.GetText("22");
        }

        // Same grouping: either parametr5 alone, or parametr15/parametr40 equal to 2 together with
        // parametr17/parametr42 equal to 1.
        if (GetValue("parametr5") == 1 ||
            (GetValue("parametr15") == 2 || GetValue("parametr40") == 2) &&
            (GetValue("parametr17") == 1 || GetValue("parametr42") == 1))
        {
            GetNextAi().Text =
                _textData.GetText("23");
        }

        if (GetValue("parametr4") == 1)
        {
            GetNextAi().Text =
                _textData.GetText("24");
        }

        if (GetValue("parametr9") == 1 || GetValue("parametr34") == 1)
        {
            GetNextAi().Text =
                _textData.GetText("25");
        }

        if (GetValue("parametr2") == 2)
        {
            GetNextAi().Text =
                _textData.GetText("26");
        }

        // parametr197 and parametr198 also trigger text 27, independently of parametr13 and
        // parametr38. The same holds for text 29 below.
        if (GetValue("parametr13") > 0 || GetValue("parametr38") > 0 || GetValue("parametr197") == 1 || GetValue("parametr198") == 1)
        {
            GetNextAi().Text =
                _textData.GetText("27");
        }

        if (GetValue("parametr13") == 1 || GetValue("parametr38") == 1)
        {
            GetNextAi().Text =
                _textData.GetText("28");
        }

        if (GetValue("parametr18") > 0 || GetValue("parametr43") > 0 || GetValue("parametr197") == 1 || GetValue("parametr198") == 1)
            GetNextAi().Text =
                _textData.GetText("29");

        // parametr28 of 1 gives text 30 and 2 gives text 31. A value of 0 adds no analog input;
        // for 0 and 2, CalculateDiPorts already took a digital input as text 20.
        if (GetValue("parametr27") > 0)
            if (GetValue("parametr28") == 1)
            {
                GetNextAi().Text =
                    _textData.GetText("30");
            }

        if (GetValue("parametr27") > 0)
            if (GetValue("parametr28") == 2)
            {
                GetNextAi().Text =
                    _textData.GetText("31");
            }
    }

    /// <summary>
    /// Text 32 always takes the first digital output. Any ПРМ module connected during the input
    /// passes is already in the search here.
    /// </summary>
    private void CalculateDoPorts()
    {
        GetNextDo().Text =
            _textData.GetText("32");

        if (GetValue("parametr6") > 0 || GetValue("parametr22") > 0 || GetValue("parametr31") > 0)
        {
            GetNextDo().Text =
                _textData.GetText("33");
        }

        if (GetValue("parametr7") > 0 || GetValue("parametr32") > 0)
            if (GetValue("parametr3") == 0 || GetValue("parametr3") == 2)
            {
                GetNextDo().Text =
                    _textData.GetText("34");
            }

        if (GetValue("parametr23") > 0 || GetValue("parametr32") > 0)
            if (GetValue("parametr3") == 1 || GetValue("parametr3") == 2)
            {
                GetNextDo().Text =
                    _textData.GetText("35");
            }

        // The two-output variant, texts 36 and 37, applies when parametr10/parametr35 is 0. The
        // value 1 is covered by analog output text 78 in CalculateAoPorts.
        if (GetValue("parametr9") == 1 || GetValue("parametr34") == 1)
            if (GetValue("parametr10") == 0 || GetValue("parametr35") == 0)
            {
                GetNextDo().Text =
                    _textData.GetText("36");
                GetNextDo().Text =
                    _textData.GetText("37");
            }

        if (GetValue("parametr9") == 1 || GetValue("parametr34") == 1)
        {
            GetNextDo().Text =
                _textData.GetText("38");
        }

        // This ladder gives one output per step above 1: a count n in parametr12 or parametr37
        // assigns n−1 outputs from text 39 onward, up to 11 outputs for a count of 12 or more.
        // Example: parametr12 = 4 passes > 1, > 2 and > 3 and assigns texts 39, 40 and 41. With
        // both parameters set, the larger one decides.
        if (GetValue("parametr9") == 2 || GetValue("parametr34") == 2)
            if (GetValue("parametr12") > 1 || GetValue("parametr37") > 1)
            {
                GetNextDo().Text =
                    _textData.GetText("39");
            }

        if (GetValue("parametr9") == 2 || GetValue("parametr34") == 2)
            if (GetValue("parametr12") > 2 || GetValue("parametr37") > 2)
            {
                GetNextDo().Text =
                    _textData.GetText("40");
            }


        if (GetValue("parametr9") == 2 || GetValue("parametr34") == 2)
            if (GetValue("parametr12") > 3 || GetValue("parametr37") > 3)
            {
                GetNextDo().Text =
                    _textData.GetText("41");
            }


        if (GetValue("parametr9") == 2 || GetValue("parametr34") == 2)
            if (GetValue("parametr12") > 4 || GetValue("parametr37") > 4)
            {
                GetNextDo().Text =
                    _textData.GetText("42");
            }


        if (GetValue("parametr9") == 2 || GetValue("parametr34") == 2)
            if (GetValue("parametr12") > 5 || GetValue("parametr37") > 5)
            {
                GetNextDo().Text =
                    _textData.GetText("43");
            }


        if (GetValue("parametr9") == 2 || GetValue("parametr34") == 2)
            if (GetValue("parametr12") > 6 || GetValue("parametr37") > 6)
            {
                GetNextDo().Text =
                    _textData.GetText("44");
            }


        if (GetValue("parametr9") == 2 || GetValue("parametr34") == 2)
            if (GetValue("parametr12") > 7 || GetValue("parametr37") > 7)
            {
                GetNextDo().Text =
                    _textData.GetText("45");
            }


        if (GetValue("parametr9") == 2 || GetValue("parametr34") == 2)
            if (GetValue("parametr12") > 8 || GetValue("parametr37") > 8)
            {
                GetNextDo().Text =
                    _textData.GetText("46");
            }


        if (GetValue("parametr9") == 2 || GetValue("parametr34") == 2)
            if (GetValue("parametr12") > 9 || GetValue("parametr37") > 9)
            {
                GetNextDo().Text =
                    _textData.GetText("47");
            }


        if (GetValue("parametr9") == 2 || GetValue("parametr34") == 2)
            if (GetValue("parametr12") > 10 || GetValue("parametr37") > 10)
            {
                GetNextDo().Text =
                    _textData.GetText("48");
            }


        if (GetValue("parametr9") == 2 || GetValue("parametr34") == 2)
            if (GetValue("parametr12") > 11 || GetValue("parametr37") > 11)
            {
                GetNextDo().Text =
                    _textData.GetText("49");
            }


        // As with parametr10, the value 0 in parametr14/parametr39 takes two digital outputs here.
        // The value 1 takes analog output text 80 instead.
        if (GetValue("parametr13") == 1 || GetValue("parametr38") == 1)
            if (GetValue("parametr14") == 0 || GetValue("parametr39") == 0)
            {
                GetNextDo().Text =
                    _textData.GetText("50");
                GetNextDo().Text =
                    _textData.GetText("51");
            }

        if (GetValue("parametr13") == 1 || GetValue("parametr38") == 1)
        {
            GetNextDo().Text =
                _textData.GetText("52");
        }

        if (GetValue("parametr13") == 2 || GetValue("parametr38") == 2)
        {
            GetNextDo().Text =
                _textData.GetText("53");
        }

        // parametr16/parametr41 of 0 takes two digital outputs. The value 1 is handled by analog
        // output text 81.
        if (GetValue("parametr15") == 1 || GetValue("parametr40") == 1)
            if (GetValue("parametr16") == 0 || GetValue("parametr41") == 0)
            {
                GetNextDo().Text =
                    _textData.GetText("54");
                GetNextDo().Text =
                    _textData.GetText("55");
            }

        // parametr17/parametr42 above 0 adds text 56, and above 1 adds text 57. A value of 0 gets
        // analog output text 82 in CalculateAoPorts.
        if (GetValue("parametr15") == 2 || GetValue("parametr40") == 2)
            if (GetValue("parametr17") > 0 || GetValue("parametr42") > 0)
            {
                GetNextDo().Text =
                    _textData.GetText("56");
            }

        if (GetValue("parametr15") == 2 || GetValue("parametr40") == 2)
            if (GetValue("parametr17") > 1 || GetValue("parametr42") > 1)
            {
                GetNextDo().Text =
                    _textData.GetText("57");
            }

        if (GetValue("parametr18") > 0 || GetValue("parametr43") > 0)
            GetNextDo().Text =
                _textData.GetText("58");

        // Computed once, before the blocks below. Index 0 is parametr3 of 0 or 2, index 1 adds
        // parametr19/parametr44 equal to 1, and index 2 is parametr3 of 1 or 2. These repeat the
        // conditions of texts 59, 60 and 61, so each ladder further down is tied to one of those
        // groups.
        bool[] isNotRsSpeedMask =
        [
            GetValue("parametr3") == 0 || GetValue("parametr3") == 2,
            (GetValue("parametr3") == 0 || GetValue("parametr3") == 2) &&
            (GetValue("parametr19") == 1 || GetValue("parametr44") == 1),
            GetValue("parametr3") == 1 || GetValue("parametr3") == 2
        ];


        if (GetValue("parametr3") == 0 || GetValue("parametr3") == 2)
        {
            GetNextDo().Text =
                _textData.GetText("59");
        }

        if (GetValue("parametr3") == 0 || GetValue("parametr3") == 2)
            if (GetValue("parametr19") == 1 || GetValue("parametr44") == 1)
            {
                GetNextDo().Text =
                    _textData.GetText("60");
            }

        if (GetValue("parametr3") == 1 || GetValue("parametr3") == 2)
        {
            GetNextDo().Text =
                _textData.GetText("61");
        }

        if (GetValue("parametr3") == 0 || GetValue("parametr3") == 2)
            if (GetValue("parametr19") == 1 || GetValue("parametr44") == 1)
            {
                GetNextDo().Text =
                    _textData.GetText("62");
                GetNextDo().Text =
                    _textData.GetText("63");
            }


        // Each group of three gives outputs for counts above 1, 2 and 3. Example: a count of 3 in
        // parametr21 assigns texts 65 and 66. The first group ORs parametr20, parametr25 and
        // parametr45. The second leaves out parametr25 and parametr26, and the third leaves out
        // parametr20 and parametr21.
        if ((GetValue("parametr20") == 2 || GetValue("parametr25") == 2 || GetValue("parametr45") == 2) && isNotRsSpeedMask[0])
            if (GetValue("parametr21") > 1 || GetValue("parametr26") > 1 || GetValue("parametr46") > 1)
            {
                GetNextDo().Text =
                    _textData.GetText("65");
            }

        if ((GetValue("parametr20") == 2 || GetValue("parametr25") == 2 || GetValue("parametr45") == 2) && isNotRsSpeedMask[0])
            if (GetValue("parametr21") > 2 || GetValue("parametr26") > 2 || GetValue("parametr46") > 2)
            {
                GetNextDo().Text =
                    _textData.GetText("66");
            }

        if ((GetValue("parametr20") == 2 || GetValue("parametr25") == 2 || GetValue("parametr45") == 2) && isNotRsSpeedMask[0])
            if (GetValue("parametr21") > 3 || GetValue("parametr26") > 3 || GetValue("parametr46") > 3)
            {
                GetNextDo().Text =
                    _textData.GetText("67");
            }

        if ((GetValue("parametr20") == 2 || GetValue("parametr45") == 2) && isNotRsSpeedMask[1])
            if (GetValue("parametr21") > 1 || GetValue("parametr46") > 1)
            {
                GetNextDo().Text =
                    _textData.GetText("68");
            }

        if ((GetValue("parametr20") == 2 || GetValue("parametr45") == 2) && isNotRsSpeedMask[1])
            if (GetValue("parametr21") > 2 || GetValue("parametr46") > 2)
            {
                GetNextDo().Text =
                    _textData.GetText("69");
            }

        if ((GetValue("parametr20") == 2 || GetValue("parametr45") == 2) && isNotRsSpeedMask[1])
            if (GetValue("parametr21") > 3 || GetValue("parametr46") > 3)
            {
                GetNextDo().Text =
                    _textData.GetText("70");
            }

        if ((GetValue("parametr25") == 2 || GetValue("parametr45") == 2) && isNotRsSpeedMask[2])
            if (GetValue("parametr26") > 1 || GetValue("parametr46") > 1)
            {
                GetNextDo().Text =
                    _textData.GetText("71");
            }

        if ((GetValue("parametr25") == 2 || GetValue("parametr45") == 2) && isNotRsSpeedMask[2])
            if (GetValue("parametr26") > 2 || GetValue("parametr46") > 2)
            {
                GetNextDo().Text =
                    _textData.GetText("72");
            }

        if ((GetValue("parametr25") == 2 || GetValue("parametr45") == 2) && isNotRsSpeedMask[2])
            if (GetValue("parametr26") > 3 || GetValue("parametr46") > 3)
            {
                GetNextDo().Text =
                    _textData.GetText("73");
            }

        // With parametr27 set, text 74 is always assigned. parametr29 adds texts 75 to 77 for
        // values above 0, 1 and 2, so a parametr29 of 5 still stops at three outputs.
        if (GetValue("parametr27") > 0)
        {
            GetNextDo().Text =
                _textData.GetText("74");
        }

        if (GetValue("parametr27") > 0)
            if (GetValue("parametr29") > 0)
            {
                GetNextDo().Text =
                    _textData.GetText("75");
            }

        if (GetValue("parametr27") > 0)
            if (GetValue("parametr29") > 1)
            {
                GetNextDo().Text =
                    _textData.GetText("76");
            }

        if (GetValue("parametr27") > 0)
            if (GetValue("parametr29") > 2)
            {
                GetNextDo().Text =
                    _textData.GetText("77");
            }
    }

    /// <summary>
    /// Analog outputs are assigned last, and each text here takes one channel. Example: with three
    /// already taken, GetNextAo connects МУ110_224_6У before returning the fourth.
    /// </summary>
    private void CalculateAoPorts()
    {
        if (GetValue("parametr9") == 1 || GetValue("parametr34") == 1)
            if (GetValue("parametr10") == 1 || GetValue("parametr35") == 1)
            {
                GetNextAo().Text =
                    _textData.GetText("78");
            }

        if (GetValue("parametr9") == 2 || GetValue("parametr34") == 2)
        {
            GetNextAo().Text =
                _textData.GetText("79");
        }


        if (GetValue("parametr13") == 1 || GetValue("parametr38") == 1)
            if (GetValue("parametr14") == 1 || GetValue("parametr39") == 1)
            {
                GetNextAo().Text =
                    _textData.GetText("80");
            }

        if (GetValue("parametr15") == 1 || GetValue("parametr40") == 1)
            if (GetValue("parametr16") == 1 || GetValue("parametr41") == 1)
            {
                GetNextAo().Text =
                    _textData.GetText("81");
            }

        if (GetValue("parametr15") == 2 || GetValue("parametr40") == 2)
            if (GetValue("parametr17") == 0 || GetValue("parametr42") == 0)
            {
                GetNextAo().Text =
                    _textData.GetText("82");
            }

        // parametr20, parametr25 or parametr45 of 1 takes one analog output. The value 2 drove the
        // digital output ladders in CalculateDoPorts instead.
        if (GetValue("parametr20") == 1 || GetValue("parametr25") == 1 || GetValue("parametr45") == 1)
        {
            GetNextAo().Text =
                _textData.GetText("83");
        }

        if (GetValue("parametr27") > 0)
        {
            GetNextAo().Text =
                _textData.GetText("84");
        }

        if (GetValue("parametr30") == 1)
            GetNextAo().Text =
                _textData.GetText("85");

        // parametr18/parametr43 of 2 adds analog output text 86. This comes on top of digital
        // input text 13 and digital output text 58, which any value above 0 already took.
        if (GetValue("parametr18") == 2 || GetValue("parametr43") == 2)
            GetNextAo().Text =
                _textData.GetText("86");
    }
}
