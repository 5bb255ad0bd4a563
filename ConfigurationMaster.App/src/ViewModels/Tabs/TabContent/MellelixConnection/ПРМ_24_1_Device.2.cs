/*
 * Device type with 8 DI and 8 DO ports. It also offers a static WarningDescription string that can
 * be read without creating an instance.
 */
namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;

public class ПРМ_24_1_Device : DeviceBase
{
    protected override int DiCount => 8;
    protected override int AiCount => 0;
    protected override int DoCount => 8;
    protected override int AoCount => 0;

    public override string Name => "ПРМ-24.1";
    public static string WarningDescription => " подключается к ПРМ-2 (если он есть), либо напрямую к BRIDATRA";
}
