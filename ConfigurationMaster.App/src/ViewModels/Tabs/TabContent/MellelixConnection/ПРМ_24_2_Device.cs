/*
 * Declares the ПРМ-24.2 device for DeviceBase with AiCount 4 and DoCount 4, plus a static warning
 * text that begins with a space so it can follow a device name.
 */
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.DeviceConnection;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;

public class ПРМ_24_2_Device : DeviceBase
{
    protected override int DiCount => 0;
    protected override int AiCount => 4;
    protected override int DoCount => 4;
    protected override int AoCount => 0;
    public override string Name => "ПРМ-24.2";

    public static string WarningDescription => " подключается напрямую к BRIDATRA";
}
