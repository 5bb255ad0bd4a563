/*
 * Converts WindowSize-typed data into JSON. It accepts data by type flag alone and copies every
 * field of a ChangeWindowSizeModel into a WindowSizeMessage.
 */
using Newtonsoft.Json;
using Jalmenex.GraphicsUtility.Messages.Models;
using Jalmenex.GraphicsUtility.Messages.Services;

namespace Jalmenex.GraphicsUtility.Messages.WindowSizeMessages
{
    public class WindowSizeMessageResolver : IConfigurerMessageResolver
    {
        public string GetMessage(GraphicsCommunicationModelBase data)
        {
            // A mismatched model gives an empty string, not the type-only JSON message that
            // several sibling resolvers return.
            if (data is not ChangeWindowSizeModel windowSizeModel)
            {
                return string.Empty;
            }

            WindowSizeMessage windowSizeMessage = new WindowSizeMessage(
                windowSizeModel.Width,
                windowSizeModel.Height,
                windowSizeModel.Top,
                windowSizeModel.Left,
                windowSizeModel.State,
                windowSizeModel.IsExitFromFullScreen);

            return JsonConvert.SerializeObject(windowSizeMessage);
        }

        public bool IsDataSatisfied(GraphicsCommunicationModelBase data) => data.ConfigurerMessageType == ConfigurerMessageType.WindowSize;
    }
}
