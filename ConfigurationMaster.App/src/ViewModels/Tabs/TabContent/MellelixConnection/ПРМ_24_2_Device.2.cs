/*
 * Device type with 4 AI and 4 DO ports. It also offers a static WarningDescription string that can
 * be read without an instance.
 */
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
