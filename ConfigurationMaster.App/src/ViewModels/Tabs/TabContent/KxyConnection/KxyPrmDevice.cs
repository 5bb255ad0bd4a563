/*
 * Describes the second device with the same eight DI and eight DO; it receives signal numbers 9 to
 * 16.
 */
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.DeviceConnection;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.KxyConnection;

public class KxyPrmDevice : DeviceBase
{
        public override string Name => "ПРМ";
        protected override int DiCount => 8;
        protected override int AiCount => 0;
        protected override int DoCount => 8;
        protected override int AoCount => 0;
}
