/*
 * Declares the ПРМ-24.1 device for DeviceBase with DiCount 8 and DoCount 8, plus a static warning
 * text.
 */
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.DeviceConnection;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;

public class ПРМ_24_1_Device : DeviceBase
{
    protected override int DiCount => 8;
    protected override int AiCount => 0;
    protected override int DoCount => 8;
    protected override int AoCount => 0;
    public override string Name => "ПРМ-24.1";

    /// <summary>
    /// Begins with a space so it can be appended directly after a device name.
    /// </summary>
    public static string WarningDescription => " подключается к ПРМ-2 (если он есть), либо напрямую к BRIDATRA";
}
