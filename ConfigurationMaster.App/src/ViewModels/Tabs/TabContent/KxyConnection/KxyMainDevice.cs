/*
 * Describes the main device with eight digital inputs, eight digital outputs and no analog
 * channels; it receives signal numbers 1 to 8.
 */
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.DeviceConnection;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.KxyConnection;

public class KxyMainDevice : DeviceBase
{
    public override string Name => "КХУ";
    protected override int DiCount => 8;
    protected override int AiCount => 0;
    protected override int DoCount => 8;
    protected override int AoCount => 0;
}
