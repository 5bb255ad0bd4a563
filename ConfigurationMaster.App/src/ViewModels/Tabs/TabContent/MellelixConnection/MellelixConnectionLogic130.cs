/*
 * Assigns named channels from the wizard answers to a fixed set of device connections, and
 * connects extra modules when the count of named channels reaches set values. Execute clears every
 * channel name and disconnects every device except BRIDATRA. It then fills discrete inputs, analog
 * inputs, discrete outputs and analog outputs, in that order. Each Calculate method tests answers
 * through v and asks a GetNext method for the first unnamed channel on the connected devices.
 * Modules connected in one phase stay connected for the later phases, so the order of the
 * assignments decides both where each channel lands and when modules are added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.DeviceConnection;
using ConfigurationMaster.Model;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;

/// <summary>
/// Free channels are searched in _deviceList order over connected devices only. BRIDATRA sits at
/// index 0 and is connected after every reset, so its channels are always taken before any module's
/// channels.
/// </summary>
public class MellelixConnectionLogic130 : IMellelixConnectionLogic
{
    public const string MasterVersion = "1.3.2";
    /// <summary>
    /// Source of the answers that v reads by parameter id.
    /// </summary>
    private readonly WizardRoot _wizardRoot;
    /// <summary>
    /// Resolves keys such as "DI1" or "AO9" to channel names in the current localization language,
    /// using the Version130 key set.
    /// </summary>
    private readonly MellelixConnectionFunctionDictionary _textData;

    /// <summary>
    /// The only device connected after construction and after each reset.
    /// </summary>
    private DeviceConnection.DeviceConnection BRIDATRA { get; } =
        new DeviceConnection.DeviceConnection(new BRIDATRA(), true);

    /// <summary>
    /// Connected by GetNextDi or GetNextDo with ПРМ_24_1_Device.WarningDescription as its note. The
    /// МВ110 and МУ110 modules get the RS2 note instead.
    /// </summary>
    private DeviceConnection.DeviceConnection ПРМ_24_1 { get; } =
        new DeviceConnection.DeviceConnection(new ПРМ_24_1_Device());

    private DeviceConnection.DeviceConnection ПРМ_24_2 { get; } =
        new DeviceConnection.DeviceConnection(new ПРМ_24_2_Device());

    /// <summary>
    /// Used only for the discrete inputs above 16, and replaced by МВ110_16Д_ДН once 24 inputs are
    /// named.
    /// </summary>
    private DeviceConnection.DeviceConnection МВ110_8ДФ { get; } =
        new DeviceConnection.DeviceConnection(new МВ110_8ДФ());

    private DeviceConnection.DeviceConnection МВ110_16Д_ДН { get; } =
        new DeviceConnection.DeviceConnection(new МВ110_16Д_ДН());

    private DeviceConnection.DeviceConnection МВ110_224_2А { get; } =
        new DeviceConnection.DeviceConnection(new МВ110_224_2А());

    private DeviceConnection.DeviceConnection МУ110_16Р { get; } =
        new DeviceConnection.DeviceConnection(new МУ110_16Р());

    private DeviceConnection.DeviceConnection МУ110_32Р { get; } =
        new DeviceConnection.DeviceConnection(new МУ110_32Р());

    private DeviceConnection.DeviceConnection МУ110_224_6У { get; } =
        new DeviceConnection.DeviceConnection(new МУ110_224_6У());

    /// <summary>
    /// Builds a new list on each call. It holds the same connection objects, so changing the list
    /// leaves _deviceList alone, but changes made to a connection are shared.
    /// </summary>
    public List<DeviceConnection.DeviceConnection> DeviceConnections => _deviceList.ToList();
    /// <summary>
    /// Sized for the nine device properties and filled in the constructor.
    /// </summary>
    private readonly DeviceConnection.DeviceConnection[] _deviceList = new DeviceConnection.DeviceConnection[9];

    public MellelixConnectionLogic130(WizardRoot wizardRoot)
    {
        _wizardRoot = wizardRoot;
        _textData =
            new MellelixConnectionFunctionDictionary(WizardRoot.Localization.Language,
                MellelixConnectionFunctionVersion.Version130);

        // This index order is the search order for free channels. Moving an entry changes which
        // module's channels are used first.
        _deviceList[0] = BRIDATRA;
        _deviceList[1] = ПРМ_24_1;
        _deviceList[2] = ПРМ_24_2;
        _deviceList[3] = МВ110_8ДФ;
        _deviceList[4] = МВ110_16Д_ДН;
        _deviceList[5] = МВ110_224_2А;
        _deviceList[6] = МУ110_16Р;
        _deviceList[7] = МУ110_32Р;
        _deviceList[8] = МУ110_224_6У;

        // Every device is initialised and then disconnected, so only the BRIDATRA.Connect call
        // below leaves a device connected.
        foreach (var d in _deviceList)
        {
            d.Device.Init();
            d.Disconnect();
        }

        BRIDATRA.Connect();
    }


    public void Execute()
    {
        // The reset must come first: the counts and the free-channel search treat any non-null
        // Text as taken, so names left over from an earlier run would shift every assignment.
        ResetPortAssignments();

        // Inputs are assigned before outputs. A module connected while inputs are assigned, such
        // as ПРМ_24_1, is already connected when GetNextDo runs, which changes the branch
        // GetNextDo takes.
        CalculateDiPorts();

        CalculateAiPorts();

        CalculateDoPorts();

        CalculateAoPorts();
    }

    /// <summary>
    /// Функция сбрасывает наименования каналов во всех модулях
    /// </summary>
    private void ResetPortAssignments()
    {
        // A null Text is what marks a channel as free for the GetNext methods and as uncounted for
        // the Get…Count methods.
        foreach (var deviceConnection in _deviceList)
        {
            foreach (var di in deviceConnection.Device.Di)
            {
                di.Text = null;
            }

            foreach (var ai in deviceConnection.Device.Ai)
            {
                ai.Text = null;
            }

            foreach (var doVal in deviceConnection.Device.Do)
            {
                doVal.Text = null;
            }

            foreach (var ao in deviceConnection.Device.Ao)
            {
                ao.Text = null;
            }

            // Modules connected in an earlier run are dropped here, so they are connected again
            // only if this run's counts reach their values.
            deviceConnection.Disconnect();
        }

        BRIDATRA.Connect();
    }

    /// <summary>
    /// Функция возвращает количество установленных входов в модулях DI
    /// </summary>
    private int GetDiCount() => _deviceList.ToList().Where(d => d.IsConnected)
        .Sum(d => d.Device.Di.ToList().Where(di => di.Text != null).ToList().Count);

    /// <summary>
    /// Counts named channels on connected devices only. For example, with 5 names on BRIDATRA and 2
    /// on a connected ПРМ_24_2, GetAiCount returns 7. Names on a disconnected module are not
    /// counted.
    /// </summary>
    private int GetAiCount() => _deviceList.ToList().Where(d => d.IsConnected)
        .Sum(d => d.Device.Ai.ToList().Where(di => di.Text != null).ToList().Count);

    private int GetDoCount() => _deviceList.ToList().Where(d => d.IsConnected)
        .Sum(d => d.Device.Do.ToList().Where(di => di.Text != null).ToList().Count);

    private int GetAoCount() => _deviceList.ToList().Where(d => d.IsConnected)
        .Sum(d => d.Device.Ao.ToList().Where(di => di.Text != null).ToList().Count);

    /// <summary>
    /// Counts the named inputs before the lookup, so a module is connected just before the channel
    /// that needs it. With 8 to 15 named, ПРМ_24_1 is connected on every call in that range. At
    /// exactly 16, МВ110_8ДФ is connected. At exactly 24, with МВ110_8ДФ connected, it is replaced
    /// by МВ110_16Д_ДН.
    /// </summary>
    private DeviceConnection.IoValue GetNextDi()
    {
        if (GetDiCount() >= 8)
        {
            if (GetDiCount() < 16)
            {
                ПРМ_24_1.Connect(ПРМ_24_1_Device.WarningDescription);
            }
            else if (GetDiCount() == 16)
            {
                МВ110_8ДФ.Connect(" необходимо подключить к RS2 BRIDATRA");
            }
            else if (GetDiCount() == 24)
            {
                if (МВ110_8ДФ.IsConnected)
                {
                    ReplaceWith16DiModule();
                }
            }
        }

        // First throws InvalidOperationException if no connected device has an unnamed input left.
        return _deviceList.ToList().Where(d => d.IsConnected)
            .SelectMany(d => d.Device.Di)
            .ToList()
            .First(v => v.Text == null);
    }

    /// <summary>
    /// Moves the input names from МВ110_8ДФ to МВ110_16Д_ДН and swaps which of the two is
    /// connected. The total count stays at 24, so no rule in GetNextDi fires again.
    /// </summary>
    private void ReplaceWith16DiModule()
    {
        var oldDi = МВ110_8ДФ.Device.Di;
        var newDi = МВ110_16Д_ДН.Device.Di;
        // Copies by index, so each name keeps its position. This needs newDi to have at least
        // oldDi.Length entries.
        for (var i = 0; i < oldDi.Length; i++)
        {
            newDi[i].Text = oldDi[i].Text;
            // Clearing the old names keeps them out of the counts and out of the free-channel
            // search.
            oldDi[i].Text = null;
        }

        МВ110_8ДФ.Disconnect();
        МВ110_16Д_ДН.Connect(" необходимо подключить к RS2 BRIDATRA");
    }

    /// <summary>
    /// Uses exact counts. When 4 inputs are named, ПРМ_24_2 is connected before the fifth is looked
    /// up. When 8 are named, МВ110_224_2А is connected before the ninth. Other counts connect
    /// nothing.
    /// </summary>
    private DeviceConnection.IoValue GetNextAi()
    {
        if (GetAiCount() == 4)
        {
            ПРМ_24_2.Connect(ПРМ_24_2_Device.WarningDescription);
        }
        else if (GetAiCount() == 8)
        {
            МВ110_224_2А.Connect(" необходимо подключить к RS2 BRIDATRA");
        }

        return _deviceList.ToList().Where(d => d.IsConnected)
            .SelectMany(d => d.Device.Ai)
            .ToList()
            .First(v => v.Text == null);
    }

    /// <summary>
    /// The count is read once, and every rule below compares against it.
    /// </summary>
    private DeviceConnection.IoValue GetNextDo()
    {
        var count = GetDoCount();

        // Applies only when neither ПРМ module was connected during the input phases. At 8 named
        // outputs, ПРМ_24_1 is connected.
        if (!ПРМ_24_1.IsConnected && !ПРМ_24_2.IsConnected)
        {
            if (count == 8)
            {
                ПРМ_24_1.Connect(ПРМ_24_1_Device.WarningDescription);
            }

            // This cannot fire after the count-8 rule has run, because ПРМ_24_1 is then connected.
            // The ПРМ_24_1.IsConnected rule below covers 16.
            if (count == 16)
            {
                ПРМ_24_2.Connect(ПРМ_24_2_Device.WarningDescription);
            }
        }

        // Covers the case where ПРМ_24_1 is connected, either for inputs or by the rule above: at
        // 16 named outputs, ПРМ_24_2 is added.
        if (ПРМ_24_1.IsConnected && count == 16)
        {
            ПРМ_24_2.Connect(ПРМ_24_2_Device.WarningDescription);
        }

        // Covers the case where ПРМ_24_2 was connected for analog inputs: at 12 named outputs,
        // ПРМ_24_1 is added.
        if (ПРМ_24_2.IsConnected && count == 12)
        {
            ПРМ_24_1.Connect(ПРМ_24_1_Device.WarningDescription);
        }

        // These apply whatever the ПРМ state is. МУ110_16Р is connected at 20 named outputs, and
        // МУ110_32Р at 36.
        if (count == 20)
        {
            МУ110_16Р.Connect(" необходимо подключить к RS2 BRIDATRA");
        }
        else if (count == 36)
        {
            МУ110_32Р.Connect(" необходимо подключить к RS2 BRIDATRA");
        }

        // The search runs in list order, so a newly connected ПРМ_24_1 is filled before ПРМ_24_2
        // and the МУ110 modules.
        return _deviceList.ToList().Where(d => d.IsConnected)
            .SelectMany(d => d.Device.Do)
            .ToList()
            .First(v => v.Text == null);
    }

    private DeviceConnection.IoValue GetNextAo()
    {
        // When 3 outputs are named, МУ110_224_6У is connected before the fourth is looked up.
        if (GetAoCount() == 3)
        {
            МУ110_224_6У.Connect(" необходимо подключить к RS2 BRIDATRA");
        }

        return _deviceList.ToList().Where(d => d.IsConnected)
            .SelectMany(d => d.Device.Ao)
            .ToList()
            .First(v => v.Text == null);
    }


    /// <summary>
    /// Returns null when the parameter has no value, or when its step belongs to a branch other
    /// than the one chosen in parametr3. Otherwise it returns the parsed value. A null makes every
    /// comparison in the Calculate methods false, so answers from unchosen branches never add a
    /// channel.
    /// </summary>
    private int? v(string parameterId)
    {
        var data = _wizardRoot.GetParameterValueById(parameterId);
        if (data == null) return null;

        // parametr3 must hold an integer string, since int.Parse throws otherwise. It is read on
        // every call.
        var selectedDeviceId = int.Parse(_wizardRoot.GetParameterValueById("parametr3"));

        var parameter = _wizardRoot.GetParameterById(parameterId);
        if (parameter.Step.ParentTreeNumber != null)
        {
            var parentTreeNumber = parameter.Step.ParentTreeNumber;
            // Only the last character of ParentTreeNumber is used, and it must be a digit. For
            // example, a tree number ending in "2" matches parametr3 = 1 and is skipped for
            // parametr3 = 0.
            int lastDigit = int.Parse(parentTreeNumber[^1].ToString());
            if (lastDigit - 1 != selectedDeviceId) return null;
        }

        // The raw value must also parse as an integer.
        return int.Parse(data);
    }

    /// <summary>
    /// Функция РАссчета номеров DI портов
    /// </summary>
    private void CalculateDiPorts()
    {
        // DI1 is always assigned, so the input list is never empty and it takes the first BRIDATRA
        // input.
        GetNextDi().Text = _textData.GetText("DI1");

        // Each GetNextDi call takes the next free channel, so the order of these blocks fixes the
        // channel positions. Adding or moving a block shifts every later input and can move the
        // point where a module gets connected.
        if (v("parametr1") == 1)
        {
            GetNextDi().Text = _textData.GetText("DI2");
        }

        if (v("parametr2") == 1)
        {
            GetNextDi().Text = _textData.GetText("DI3");
        }

        // parametr3 selects the groups: 0 means group 3 only, 1 means group 4 only, and 2 means
        // both. DI4 follows the group 3 choice and DI5 follows the group 4 choice.
        if ((v("parametr7") > 0 || v("parametr32") > 0) &&
            (v("parametr3") == 0 || v("parametr3") == 2) &&
            (v("parametr8") == 1 || v("parametr33") == 1))
        {
            GetNextDi().Text = _textData.GetText("DI4");
        }

        if ((v("parametr23") > 0 || v("parametr32") > 0) &&
            (v("parametr3") == 1 || v("parametr3") == 2) &&
            (v("parametr24") == 1 || v("parametr33") == 1))
        {
            GetNextDi().Text = _textData.GetText("DI5");
        }

        //---1 ГРУППА---
        if (v("parametr9") == 1 || v("parametr34") == 1)
        {
            // The value 1 takes two inputs and the value 2 takes one, so the two values never both
            // assign.
            GetNextDi().Text = _textData.GetText("DI6");
            GetNextDi().Text = _textData.GetText("DI7");
        }

        if (v("parametr9") == 2 || v("parametr34") == 2)
        {
            GetNextDi().Text = _textData.GetText("DI8");
        }
        //---------------

        //---2 ГРУППА---
        if (v("parametr13") == 1 || v("parametr38") == 1)
        {
            GetNextDi().Text = _textData.GetText("DI9");
            GetNextDi().Text = _textData.GetText("DI10");
        }

        if (v("parametr13") == 2 || v("parametr38") == 2)
        {
            GetNextDi().Text = _textData.GetText("DI11");
        }

        if (v("parametr15") == 2 || v("parametr40") == 2)
        {
            GetNextDi().Text = _textData.GetText("DI12");
        }
        //---------------


        //---3 ГРУППА---
        if (v("parametr18") > 0 || v("parametr43") > 0)
        {
            GetNextDi().Text = _textData.GetText("DI13");
        }

        // Both flags are reused below by DI22 and DI23. isExInputGroup3 can only be true when
        // isDiGroup3 is true.
        bool isDiGroup3 = v("parametr3") == 0 || v("parametr3") == 2;
        bool isExInputGroup3 = isDiGroup3 && (v("parametr19") == 1 || v("parametr44") == 1);

        if (isDiGroup3)
        {
            // One input whenever group 3 is selected, with no further answer needed.
            GetNextDi().Text = _textData.GetText("DI14");
        }

        if (isExInputGroup3)
        {
            GetNextDi().Text = _textData.GetText("DI15");
            GetNextDi().Text = _textData.GetText("DI16");
            GetNextDi().Text = _textData.GetText("DI17");
        }

        //---4 ГРУППА---
        bool isDi4Grp = v("parametr3") == 1 || v("parametr3") == 2;
        // Same pattern as group 3, driven by the parametr3 values 1 and 2.
        bool isExInput4Grp = isDi4Grp && (v("parametr205") == 1 || v("parametr210") == 1);

        if (isDi4Grp)
        {
            GetNextDi().Text = _textData.GetText("DI18");
        }

        if (isExInput4Grp)
        {
            GetNextDi().Text = _textData.GetText("DI19");
            GetNextDi().Text = _textData.GetText("DI20");
            GetNextDi().Text = _textData.GetText("DI21");
        }
        //--------------
        //--------------

        if (isDiGroup3 && (v("parametr201") == 1 || v("parametr206") == 1))
        {
            GetNextDi().Text = _textData.GetText("DI22");
        }

        if (isExInputGroup3 && (v("parametr202") == 1 || v("parametr207") == 1))
        {
            GetNextDi().Text = _textData.GetText("DI23");
        }

        if (isDi4Grp && (v("parametr203") == 1 || v("parametr208") == 1))
        {
            GetNextDi().Text = _textData.GetText("DI24");
        }

        if (isExInput4Grp && (v("parametr204") == 1 || v("parametr209") == 1))
        {
            GetNextDi().Text = _textData.GetText("DI25");
        }
        //--------------

        //---5 ГРУППА---
        if (v("parametr27") > 0)
        {
            GetNextDi().Text = _textData.GetText("DI26");
        }

        if (v("parametr27") > 0 && (v("parametr28") == 0 || v("parametr28") == 2))
        {
            GetNextDi().Text = _textData.GetText("DI27");
        }

        if (v("parametr27") > 0 && v("parametr29") > 0)
        {
            GetNextDi().Text = _textData.GetText("DI28");
        }
        //--------------
    }

    /// <summary>
    /// Функция РАссчета номеров AI портов
    /// </summary>
    private void CalculateAiPorts()
    {
        // AI1 is assigned when any of several answers needs it, but it is assigned at most once.
        // Answers from unchosen branches come back null and add nothing.
        if (v("parametr9") > 0 || v("parametr34") > 0 || v("parametr15") == 1 || v("parametr40") == 1 ||
            ((v("parametr15") == 2 || v("parametr40") == 2) && (v("parametr17") == 0 || v("parametr17") == 2 ||
                                                                v("parametr42") == 0 || v("parametr42") == 2)) ||
            v("parametr27") > 0 || v("parametr30") == 1)
        {
            GetNextAi().Text = _textData.GetText("AI1");
        }

        // With parametr15 or parametr40 equal to 2, parametr17 = 1 selects AI2. The values 0 and 2
        // fall into AI1 above.
        if (v("parametr5") == 1 ||
            ((v("parametr15") == 2 || v("parametr40") == 2) && (v("parametr17") == 1 || v("parametr42") == 1)))
        {
            GetNextAi().Text = _textData.GetText("AI2");
        }

        if (v("parametr4") == 1)
        {
            GetNextAi().Text = _textData.GetText("AI3");
        }

        if (v("parametr9") == 1 || v("parametr34") == 1)
        {
            GetNextAi().Text = _textData.GetText("AI4");
        }

        if (v("parametr2") == 2)
        {
            GetNextAi().Text = _textData.GetText("AI5");
        }

        // parametr197 and parametr198 also trigger AI8, so one answer can take two inputs.
        if (v("parametr13") > 0 || v("parametr38") > 0 || v("parametr197") == 1 || v("parametr198") == 1)
        {
            GetNextAi().Text = _textData.GetText("AI6");
        }

        if (v("parametr13") == 1 || v("parametr38") == 1)
        {
            GetNextAi().Text = _textData.GetText("AI7");
        }

        if (v("parametr18") > 0 || v("parametr43") > 0 || v("parametr197") == 1 || v("parametr198") == 1)
        {
            GetNextAi().Text = _textData.GetText("AI8");
        }

        // A parametr28 value of 1 selects AI9 and 2 selects AI10. The value 0 adds neither and
        // instead produces DI27.
        if (v("parametr27") > 0 && v("parametr28") == 1)
        {
            GetNextAi().Text = _textData.GetText("AI9");
        }

        if (v("parametr27") > 0 && v("parametr28") == 2)
        {
            GetNextAi().Text = _textData.GetText("AI10");
        }
    }

    /// <summary>
    /// Функция РАссчета номеров DO портов
    /// </summary>
    private void CalculateDoPorts()
    {
        // DO1 is always assigned and takes the first BRIDATRA output.
        GetNextDo().Text = _textData.GetText("DO1");

        if (v("parametr6") > 0 || v("parametr22") > 0 || v("parametr31") > 0)
        {
            GetNextDo().Text = _textData.GetText("DO2");
        }

        if ((v("parametr7") > 0 || v("parametr32") > 0) && (v("parametr3") == 0 || v("parametr3") == 2))
        {
            GetNextDo().Text = _textData.GetText("DO3");
        }

        if ((v("parametr23") > 0 || v("parametr32") > 0) && (v("parametr3") == 1 || v("parametr3") == 2))
        {
            GetNextDo().Text = _textData.GetText("DO4");
        }

        // When parametr10 or parametr35 is 0, two discrete outputs are assigned. When either is 1,
        // AO1 is assigned in the analog outputs instead.
        if ((v("parametr9") == 1 || v("parametr34") == 1) && (v("parametr10") == 0 || v("parametr35") == 0))
        {
            GetNextDo().Text = _textData.GetText("DO5");
            GetNextDo().Text = _textData.GetText("DO6");
        }

        if (v("parametr9") == 1 || v("parametr34") == 1)
        {
            GetNextDo().Text = _textData.GetText("DO7");
        }

        // For this ladder, a value of n assigns n − 1 outputs, up to 11. For example, parametr12 =
        // 4 passes the tests >1, >2 and >3, which gives DO8, DO9 and DO10. The larger of
        // parametr12 and parametr37 decides the result.
        if (v("parametr9") == 2 || v("parametr34") == 2)
        {
            if (v("parametr12") > 1 || v("parametr37") > 1)
            {
                GetNextDo().Text = _textData.GetText("DO8");
            }

            if (v("parametr12") > 2 || v("parametr37") > 2)
            {
                GetNextDo().Text = _textData.GetText("DO9");
            }

            if (v("parametr12") > 3 || v("parametr37") > 3)
            {
                GetNextDo().Text = _textData.GetText("DO10");
            }

            if (v("parametr12") > 4 || v("parametr37") > 4)
            {
                GetNextDo().Text = _textData.GetText("DO11");
            }

            if (v("parametr12") > 5 || v("parametr37") > 5)
            {
                GetNextDo().Text = _textData.GetText("DO12");
            }

            if (v("parametr12") > 6 || v("parametr37") > 6)
            {
                GetNextDo().Text = _textData.GetText("DO13");
            }

            if (v("parametr12") > 7 || v("parametr37") > 7)
            {
                GetNextDo().Text = _textData.GetText("DO14");
            }

            if (v("parametr12") > 8 || v("parametr37") > 8)
            {
                GetNextDo().Text = _textData.GetText("DO15");
            }

            if (v("parametr12") > 9 || v("parametr37") > 9)
            {
                GetNextDo().Text = _textData.GetText("DO16");
            }

            if (v("parametr12") > 10 || v("parametr37") > 10)
            {
                GetNextDo().Text = _textData.GetText("DO17");
            }

            if (v("parametr12") > 11 || v("parametr37") > 11)
            {
                GetNextDo().Text = _textData.GetText("DO18");
            }
        }

        // Same pattern as DO5 and DO6: the value 0 of parametr14 or parametr39 gives two discrete
        // outputs, and the value 1 gives AO3.
        if ((v("parametr13") == 1 || v("parametr38") == 1) && (v("parametr14") == 0 || v("parametr39") == 0))
        {
            GetNextDo().Text = _textData.GetText("DO19");
            GetNextDo().Text = _textData.GetText("DO20");
        }

        if (v("parametr13") == 1 || v("parametr38") == 1)
        {
            GetNextDo().Text = _textData.GetText("DO21");
        }

        if (v("parametr13") == 2 || v("parametr38") == 2)
        {
            GetNextDo().Text = _textData.GetText("DO22");
        }

        if ((v("parametr15") == 1 || v("parametr40") == 1) && (v("parametr16") == 0 || v("parametr41") == 0))
        {
            GetNextDo().Text = _textData.GetText("DO23");
            GetNextDo().Text = _textData.GetText("DO24");
        }

        // parametr17 = 1 gives DO25, and 2 or more gives DO25 and DO26.
        if ((v("parametr15") == 2) || v("parametr40") == 2)
        {
            if (v("parametr17") > 0 || v("parametr42") > 0)
            {
                GetNextDo().Text = _textData.GetText("DO25");
            }

            if (v("parametr17") > 1 || v("parametr42") > 1)
            {
                GetNextDo().Text = _textData.GetText("DO26");
            }
        }

        if (v("parametr18") > 0 || v("parametr43") > 0)
        {
            GetNextDo().Text = _textData.GetText("DO27");
        }

        // Recomputed with the same tests as in the input phase, so the group flags agree between
        // inputs and outputs.
        bool isDi3 = v("parametr3") == 0 || v("parametr3") == 2;
        bool isExInput = isDi3 && (v("parametr19") == 1 || v("parametr44") == 1);
        bool isDi4 = v("parametr3") == 1 || v("parametr3") == 2;
        bool isExInput4 = isDi4 && (v("parametr205") == 1 || v("parametr210") == 1);
        
        // The order runs as group 3, group 4, group 3 extended, group 4 extended, and then the
        // paired outputs. Reordering these blocks moves every later output.
        if (isDi3)
        {
            GetNextDo().Text = _textData.GetText("DO28");
        }
        
        if (isExInput)
        {
            GetNextDo().Text = _textData.GetText("DO29");
        }
        
        if (isDi4)
        {
            GetNextDo().Text = _textData.GetText("DO30");
        }
        
        if (isExInput4)
        {
            GetNextDo().Text = _textData.GetText("DO31");
        }
        
        if (isExInput)
        {
            GetNextDo().Text = _textData.GetText("DO32");
            GetNextDo().Text = _textData.GetText("DO33");
        }
        
        if (isExInput4)
        {
            GetNextDo().Text = _textData.GetText("DO34");
            GetNextDo().Text = _textData.GetText("DO35");
        }
        
        // This ladder runs for group 3 when any of the three answers is 2. A value of 3 in
        // parametr21, parametr26 or parametr46 gives DO36 and DO37, and 4 or more adds DO38.
        if ((v("parametr20") == 2 || v("parametr25") == 2 || v("parametr45") == 2) && isDi3)
        {
            if (v("parametr21") > 1 || v("parametr26") > 1 || v("parametr46") > 1)
            {
                GetNextDo().Text = _textData.GetText("DO36");
            }
        }
        if ((v("parametr20") == 2 || v("parametr25") == 2 || v("parametr45") == 2) && isDi3)
        {
            if (v("parametr21") > 2 || v("parametr26") > 2 || v("parametr46") > 2)
            {
                GetNextDo().Text = _textData.GetText("DO37");
            }
        }
        if ((v("parametr20") == 2 || v("parametr25") == 2 || v("parametr45") == 2) && isDi3)
        {
            if (v("parametr21") > 3 || v("parametr26") > 3 || v("parametr46") > 3)
            {
                GetNextDo().Text = _textData.GetText("DO38");
            }
        }
        
        // Same ladder for the extended group 3 inputs. parametr25 plays no part here.
        if ((v("parametr20") == 2 || v("parametr45") == 2) && isExInput)
        {
            if (v("parametr21") > 1 || v("parametr46") > 1)
            {
                GetNextDo().Text = _textData.GetText("DO39");
            }
        }
        if ((v("parametr20") == 2 || v("parametr45") == 2) && isExInput)
        {
            if (v("parametr21") > 2 || v("parametr46") > 2)
            {
                GetNextDo().Text = _textData.GetText("DO40");
            }
        }
        if ((v("parametr20") == 2 || v("parametr45") == 2) && isExInput)
        {
            if (v("parametr21") > 3 || v("parametr46") > 3)
            {
                GetNextDo().Text = _textData.GetText("DO41");
            }
        }
        
        // Same ladder for group 4, driven by parametr25 or parametr45 with parametr26 or
        // parametr46.
        if ((v("parametr25") == 2 || v("parametr45") == 2) && isDi4)
        {
            if (v("parametr26") > 1 || v("parametr46") > 1)
            {
                GetNextDo().Text = _textData.GetText("DO42");
            }
        }
        if ((v("parametr25") == 2 || v("parametr45") == 2) && isDi4)
        {
            if (v("parametr26") > 2 || v("parametr46") > 2)
            {
                GetNextDo().Text = _textData.GetText("DO43");
            }
        }
        if ((v("parametr25") == 2 || v("parametr45") == 2) && isDi4)
        {
            if (v("parametr26") > 3 || v("parametr46") > 3)
            {
                GetNextDo().Text = _textData.GetText("DO44");
            }
        }
        
        if ((v("parametr25") == 2 || v("parametr45") == 2) && isExInput4)
        {
            if (v("parametr26") > 1 || v("parametr46") > 1)
            {
                GetNextDo().Text = _textData.GetText("DO45");
            }
        }
        if ((v("parametr25") == 2 || v("parametr45") == 2) && isExInput4)
        {
            if (v("parametr26") > 2 || v("parametr46") > 2)
            {
                GetNextDo().Text = _textData.GetText("DO46");
            }
        }
        if ((v("parametr25") == 2 || v("parametr45") == 2) && isExInput4)
        {
            if (v("parametr26") > 3 || v("parametr46") > 3)
            {
                GetNextDo().Text = _textData.GetText("DO47");
            }
        }
        
        // DO48 goes with parametr27. parametr29 then adds one output per step: a value of 1 gives
        // DO49, and 3 or more gives DO49, DO50 and DO51.
        if (v("parametr27") > 0)
        {
            GetNextDo().Text = _textData.GetText("DO48");
        }
        
        if (v("parametr27") > 0 && v("parametr29") > 0)
        {
            GetNextDo().Text = _textData.GetText("DO49");
        }
        
        if (v("parametr27") > 0 && v("parametr29") > 1)
        {
            GetNextDo().Text = _textData.GetText("DO50");
        }
        
        if (v("parametr27") > 0 && v("parametr29") > 2)
        {
            GetNextDo().Text = _textData.GetText("DO51");
        }
    }

    /// <summary>
    /// Функция РАссчета номеров AO портов
    /// </summary>
    private void CalculateAoPorts()
    {
        // This is the value-1 counterpart of the two-output case for parametr10 and parametr35 in
        // the discrete outputs.
        if ((v("parametr9") == 1 || v("parametr34") == 1) &&
            (v("parametr10") == 1 || v("parametr35") == 1))
        {
            GetNextAo().Text = _textData.GetText("AO1");
        }

        if (v("parametr9") == 2 || v("parametr34") == 2)
        {
            GetNextAo().Text = _textData.GetText("AO2");
        }

        if ((v("parametr13") == 1 || v("parametr38") == 1) &&
            (v("parametr14") == 1 || v("parametr39") == 1))
        {
            GetNextAo().Text = _textData.GetText("AO3");
        }

        if ((v("parametr15") == 1 || v("parametr40") == 1) &&
            (v("parametr16") == 1 || v("parametr41") == 1))
        {
            GetNextAo().Text = _textData.GetText("AO4");
        }

        // With parametr15 or parametr40 equal to 2, the value 0 of parametr17 or parametr42 gives
        // this analog output. Higher values give DO25 and DO26 instead.
        if ((v("parametr15") == 2 || v("parametr40") == 2) &&
            (v("parametr17") == 0 || v("parametr42") == 0))
        {
            GetNextAo().Text = _textData.GetText("AO5");
        }

        // An answer of 1 gives AO6, while an answer of 2 drives the DO36 to DO47 ladders.
        if ((v("parametr20") == 1 || v("parametr25") == 1 || v("parametr45") == 1))
        {
            GetNextAo().Text = _textData.GetText("AO6");
        }

        if (v("parametr27") > 0)
        {
            GetNextAo().Text = _textData.GetText("AO7");
        }

        if (v("parametr30") == 1)
        {
            GetNextAo().Text = _textData.GetText("AO8");
        }

        // Only the value 2 adds AO9. Any positive value of parametr18 or parametr43 already
        // assigned DI13, AI8 and DO27.
        if ((v("parametr18") == 2 || v("parametr43") == 2))
        {
            GetNextAo().Text = _textData.GetText("AO9");
        }
    }
}
