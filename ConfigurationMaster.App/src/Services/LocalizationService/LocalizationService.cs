/*
 * Switches the application's culture. The string overload skips a name that is already active, and
 * each change pushes the culture into every localization resource class and sets the formatting
 * culture of the calling thread and the default for new threads.
 */
using System.Globalization;
using System.Threading;
using ConfigurationMaster.App.Localization;

namespace ConfigurationMaster.App.Services.LocalizationService
{
	public class LocalizationService : ILocalizationService
	{
		private string _currentCulture = string.Empty;
		/// <summary>
		/// Captured when the service is created, so SetDefaultCulture restores the culture that was
		/// current at that moment.
		/// </summary>
		private readonly CultureInfo _defaultCulture = CultureInfo.CurrentCulture;

		public void SetCulture(string name)
		{
			// The field starts empty, so the first call with any non-empty name always proceeds;
			// an unknown culture name makes the CultureInfo constructor throw.
			if (_currentCulture.Equals(name))
			{
				return;
			}

			SetCulture(new CultureInfo(name));
		}

		public void SetDefaultCulture()
		{
			SetCulture(_defaultCulture);
		}

		private void SetCulture(CultureInfo cultureInfo)
		{
			_currentCulture = cultureInfo.Name;

			Controls.Culture = cultureInfo;
			Parameter.Culture = cultureInfo;
			Error.Culture = cultureInfo;
			Localization.MessageBox.Culture = cultureInfo;
			Localization.Buttons.Culture = cultureInfo;
			Localization.Calibration.Culture = cultureInfo;
			Localization.Manipulation.Culture = cultureInfo;

			// The formatting culture of this thread and of every thread that sets none (the pipe's).
			Thread.CurrentThread.CurrentCulture = cultureInfo;
			CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
		}
	}
}
