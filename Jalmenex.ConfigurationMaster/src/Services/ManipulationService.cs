/*
 * Builds one fixed set of device parameters, picked by communication id, and adds it to or removes
 * it from the periodic status message. Start and Stop each rebuild the set from the device
 * accessor's current parameter list, so a Stop removes what a Start added as long as that list has
 * not changed in between. The id set is the union of two fixed groups and five single ids.
 * ValveControlEnumParameterUid is not among them.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.ConfigurationMaster.Interfaces;
using Jalmenex.ConfigurationMaster.Messages;

namespace Jalmenex.ConfigurationMaster.Services
{
	internal class ManipulationService : IManipulationService
	{
		internal const string ValveControlFloatParameterUid = "2321408";
		internal const string ValveControlEnumParameterUid = "1321728";
		private const string DiStateParameterUid = "1396992";
		private const string AccidentsParameterUid = "1321472";
		private const string ValvePositionParameterUid = "1404416";
		private const string ValveStateParametrUid = "1404160";

		private readonly IDeviceStatusService _deviceStatusService;
		private readonly IDeviceAccessor _deviceAccessor;
		private bool _readDeviceParameters = true;

		/// <summary>
		/// Ids are kept as decimal strings, because matching compares them with the string form of
		/// each parameter's CommunicationParameters.Id.
		/// </summary>
		private readonly HashSet<string> _functionsDlParameterUids = new HashSet<string>()
		{
			"1319424",
			"1319680",
			"1319936",
			"1904384",
			"1904640",
			"2874880",
			"2875136",
			"2875392"
		};

		private readonly HashSet<string> _bottomTableParameterUids = new HashSet<string>()
		{
			"1391872",
			"1392640",
			"2890496",
			"2897152",
			"2895104",
			"2890240",
			"2892544",
			"2894848",
			"2897408"
		};

		public ManipulationService
		(
			IDeviceStatusService deviceStatusService,
			IDeviceAccessor deviceAccessor
		)
		{
			_deviceStatusService = deviceStatusService;
			_deviceAccessor = deviceAccessor;
		}

		/// <summary>
		/// Runs synchronously and ignores the message. The parameter set is looked up again on
		/// every call rather than cached.
		/// </summary>
		public void StartAsync(MessageBaseDto startMessageDto)
		{
			var parameters = GetManipulationDataParameters();
			_deviceStatusService.AddParametersToPeriodicalMessage(parameters);
		}

		public void Stop(MessageBaseDto stopMessageDto)
		{
			// The message is ignored, so both Stop overloads remove the same set.
			Stop();
		}

		public void Stop()
		{
			var parameters = GetManipulationDataParameters();
			_deviceStatusService.RemoveParametersFromPeriodicalMessage(parameters);
		}

		private List<Parameter> GetManipulationDataParameters()
		{
			// Union drops duplicates, so an id that sits in more than one group is matched once.
			var parameterIdSet = _functionsDlParameterUids
				.Union(_bottomTableParameterUids)
				.Union(new HashSet<string>() { AccidentsParameterUid })
				.Union(new HashSet<string>() { ManipulationService.ValvePositionParameterUid })
				.Union(new HashSet<string>() { ManipulationService.ValveStateParametrUid })
				.Union(new HashSet<string>() { ManipulationService.DiStateParameterUid })
				.Union(new HashSet<string>() { ManipulationService.ValveControlFloatParameterUid })
				.ToHashSet();

			// Only parameters whose communication id, turned into a string, is in the set are
			// kept. Ids with no matching parameter on the device add nothing.
			var parameters = _deviceAccessor.GetParameters()
				.Where(x => parameterIdSet.Contains((x.CommunicationParameters.Id).ToString()))
				.Select(p => p)
				.ToList() ?? [];

			return parameters;
		}
	}
}
