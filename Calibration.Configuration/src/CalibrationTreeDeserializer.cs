/*
 * Reads a calibration file as text and checks it against a JSON schema that is loaded once, when
 * the object is built. Only if the file passes does it deserialize the file into a calibration
 * tree, using four custom converters. A file that parses as JSON but fails the schema returns null
 * instead of throwing.
 */
using System.IO;
using Calibration.Configuration.CalibrationTree;
using Calibration.Configuration.JsonConverters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;

namespace Calibration.Configuration
{
    public class CalibrationTreeDeserializer : ICalibrationTreeDeserializer
    {
        public CalibrationTreeDeserializer()
        {
            JsonSchema = new JsonSchemeLoader().Load();
        }

        private JSchema JsonSchema { get; }

        public CalibrationTree.CalibrationTree DeserializeCalibrationFile(string path)
        {
            string json;
            using (var file = File.OpenText(path))
            {
                json = file.ReadToEnd();
            }

            // Text that is not a JSON object makes JObject.Parse throw. A schema mismatch falls
            // through to return null, and the JSON5 provider then moves on to the next file in the
            // catalog.
            if (JObject.Parse(json).IsValid(JsonSchema))
            {
                var channelSettingConverter = new ChannelSettingConverter();
                var accessRuleConverter = new AccessRuleConverter();
                var communicationConverter = new CommunicationConverter();
                var calibrationTreeConverter = new CalibrationTreeConverter();
                var converters = new JsonConverter[]
                {
                    channelSettingConverter, accessRuleConverter, communicationConverter, calibrationTreeConverter
                };

                var calibrationTree =
                    JsonConvert.DeserializeObject<CalibrationTree.CalibrationTree>(json,
                        new JsonSerializerSettings { Converters = converters });
                return calibrationTree;
            }

            return null;
        }
    }
}
