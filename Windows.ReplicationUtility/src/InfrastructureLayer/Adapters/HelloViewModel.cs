/*
 * Drives the welcome page. On activation it clears the main window's caption, then adds a bold
 * heading with no indent and a body indented by 20 in the system caption font. Both texts are
 * formatted with the device name from the resources repository. It then enables the Next button.
 * It also returns the algorithm description stream from the same repository.
 */
#region

using System;
using System.IO;
using System.Drawing;

using ReplicationUtilite;
using Windows.ReplicationUtility.Properties;

#endregion

namespace Windows.ReplicationUtility.InfrastructureLayer.Adapters
{
    sealed class HelloViewModel : BasePageViewModel
    {
        private readonly IResourcesRepository _resourceLoader;

        public HelloViewModel(
            IResourcesRepository resourceLoader,
            IPage nextPage = null)
            : base(nextPage)
        {
            this._resourceLoader = resourceLoader;
        }

        #region Methods

        public override void OnActivatePage(MainViewModel mainViewModel)
        {
            base.OnActivatePage(mainViewModel);

            var deviceName = this._resourceLoader.GetDeviceName();

            // Clearing first stops repeated activations, for example after going back, from
            // appending the text again.
            mainViewModel.ClearCaptionText();
            // Indent and font are set before each AddCaptionText call, so the heading and the body
            // each get their own settings.
            mainViewModel.CurrentCaptionIndent = 0;
            mainViewModel.CurrentCaptionFont = mainViewModel.BoldFont;

            mainViewModel.AddCaptionText(
                string.Format(Resources.String15, deviceName) + Environment.NewLine);

            mainViewModel.CurrentCaptionIndent = 20;
            mainViewModel.CurrentCaptionFont = SystemFonts.CaptionFont;

            mainViewModel.AddCaptionText(string.Format(Resources.String16, deviceName));

            mainViewModel.NextButtonEnabled = true;
        }

        internal Stream LoadAlgorithmDescription()
        {
            // The stream is returned directly from the repository.
            return this._resourceLoader.GetAlgorithmDescription();
        }

        #endregion
    }
}
