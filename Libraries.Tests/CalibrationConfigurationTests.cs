/*
 * Exercises the calibration configuration library against a sample device folder under the test
 * output directory. The tests cover loading the calibration tree with localized names, validating
 * it, rejecting files outside the schema, resolving localized names by brand and language, and
 * flagging coefficients outside tolerance. Most tests load a fresh tree through LoadSample and
 * then change it, so the changes one test makes are not seen by the others. Files built for a test
 * are written to the temp folder under a unique name and deleted afterwards.
 */
using System.Globalization;
using Calibration.Configuration;
using Calibration.Configuration.CalibrationTree;
using Calibration.Configuration.CalibrationTree.PointsInputsCalibration;
using Calibration.Configuration.Communications;
using Calibration.Configuration.DataTypes;
using Calibration.Configuration.LocalizationTree;
using Calibration.Configuration.Validators;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Libraries.Tests
{
    public class CalibrationConfigurationTests
    {
        /// <summary>
        /// Samples/Pt100Device must be copied next to the test binaries; every test that reads
        /// files depends on it.
        /// </summary>
        private static readonly string SampleFolder = Path.Combine(AppContext.BaseDirectory, "Samples", "Pt100Device");

        /// <summary>
        /// deviceLanguage goes to the provider factory; the last row of the theory below shows that
        /// an empty value gives empty names and a bare channel number.
        /// </summary>
        private static CalibrationTree LoadSample(string deviceLanguage = "ru") =>
            new CalibrationTreeProviderFactory().GetInstance(ProviderType.JSON5, deviceLanguage).DeserializeCalibrationData(SampleFolder);

        /// <summary>
        /// The de-DE row expects the same Russian names as ru-RU, matching the device language ru.
        /// </summary>
        [Theory]
        [InlineData("en-US", "ru", "Resistance thermometer", "Pt100 sensor", "Channel 1")]
        [InlineData("ru-RU", "ru", "Термометр сопротивления", "Датчик Pt100", "Канал 1")]
        [InlineData("de-DE", "ru", "Термометр сопротивления", "Датчик Pt100", "Канал 1")]
        [InlineData("en-US", "", "", "", "1")]
        public void SampleFolderLoadsLocalizedInUserLanguage(string culture, string deviceLanguage, string deviceName, string sensorName, string channelName)
        {
            // The culture is set for this test and put back in finally, so later tests do not load
            // with it.
            var saved = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo(culture);
            try
            {
                var tree = LoadSample(deviceLanguage);
                var sensor = tree.Inputs.Sensors.Single();

                Assert.Equal("Modbus", tree.ProtocolName);
                Assert.Equal(deviceName, tree.DeviceName.ParameterValue);
                Assert.Equal(sensorName, sensor.FullName);
                Assert.Equal(channelName, sensor.Channels.Single().ChannelName.FullName);
                Assert.Equal(sensorName, tree.PointsInputs.Sensors.Single().FullNameValue);
                // The sample sensor channel has one setting, whose communication must be Modbus
                // with register 256.
                Assert.Equal(256, ((ModbusCommunication)sensor.Channels[0].Settings.Single().Communication).Register);
            }
            finally
            {
                CultureInfo.CurrentCulture = saved;
            }
        }

        [Fact]
        public void SampleTreeIsValid()
        {
            var tree = LoadSample();

            // The validator is picked by the tree's protocol name, Modbus for the sample.
            Assert.True(CalibrationTreeValidatorFactory.GetInstance(tree.ProtocolName).IsValid(tree));
        }

        [Theory]
        [InlineData("coefficient missing")]
        [InlineData("sensor limit missing")]
        [InlineData("register missing")]
        [InlineData("point register missing")]
        [InlineData("point sensor unknown")]
        [InlineData("point sensor repeated")]
        public void InconsistentTreeIsInvalid(string fault)
        {
            var tree = LoadSample();
            var sensor = tree.Inputs.Sensors[0];
            var points = tree.PointsInputs;
            // Each case changes the tree in one place, and the assertion requires that single
            // change to make the whole tree invalid.
            switch (fault)
            {
                // Removes the coefficient at index 1 from the first channel's algorithm.
                case "coefficient missing": sensor.Channels[0].CalibrationAlgorithm.CalibrationCoefficients.RemoveAt(1); break;
                case "sensor limit missing": sensor.MaxLimit = null; break;
                case "register missing": points.Registers.RemoveAt(0); break;
                case "point register missing": points.Registers[1].Type = "channel"; break;
                case "point sensor unknown": points.Points[1].Sensor = "Pt500"; break;
                // Adding the first sensor again leaves the same sensor in the list twice.
                case "point sensor repeated": points.Sensors.Add(points.Sensors[0]); break;
            }

            Assert.False(CalibrationTreeValidatorFactory.GetInstance(tree.ProtocolName).IsValid(tree));
        }

        [Fact]
        public void UnsupportedProtocolHasNoValidator()
        {
            // An unknown protocol name throws from the factory itself rather than returning a
            // validator.
            var error = Assert.Throws<ArgumentOutOfRangeException>(() => CalibrationTreeValidatorFactory.GetInstance("Jalmenex"));

            // StartsWith allows extra text, such as a parameter name, after the fixed wording of
            // the message.
            Assert.StartsWith("Protocol Jalmenex is not supported", error.Message);
        }

        [Theory]
        [InlineData("localization.json")]
        [InlineData("no timeout")]
        [InlineData("register too large")]
        public void FileOutsideSchemaIsNotACalibrationFile(string kind)
        {
            string json;
            // There are three ways to fall outside the schema: a localization file, the
            // calibration file without its top-level timeout, and a first points_inputs register
            // set to 70000.
            if (kind == "localization.json")
            {
                json = File.ReadAllText(Path.Combine(SampleFolder, kind));
            }
            else
            {
                var file = JObject.Parse(File.ReadAllText(Path.Combine(SampleFolder, "calibration.json")));
                if (kind == "no timeout")
                    file.Remove("timeout");
                else
                    file["points_inputs"]["registers"][0]["com"]["register"] = 70000;
                json = file.ToString();
            }

            // A schema mismatch shows up as a null tree, not as an exception.
            Assert.Null(DeserializeTemporary(new CalibrationTreeDeserializer(), json));
        }

        [Fact]
        public void EachReadTakesItsOwnProtocol()
        {
            // The calibration file is turned into a Jalmenex file in memory: the protocol is
            // renamed and every com object is replaced by a hsh and chIdx pair.
            var file = JObject.Parse(File.ReadAllText(Path.Combine(SampleFolder, "calibration.json")));
            file["protocol"] = "Jalmenex";
            foreach (var com in file.Descendants().OfType<JProperty>().Where(p => p.Name == "com").ToList())
                com.Value = new JObject { ["hsh"] = "a1", ["chIdx"] = 0 };
            // One deserializer instance reads both files, Modbus first, so the assertions check
            // that the second read does not keep the protocol of the first.
            var deserializer = new CalibrationTreeDeserializer();

            var modbusTree = deserializer.DeserializeCalibrationFile(Path.Combine(SampleFolder, "calibration.json"));
            var jalmenexTree = DeserializeTemporary(deserializer, file.ToString());

            Assert.IsType<ModbusCommunication>(modbusTree.Inputs.Sensors[0].Channels[0].Settings[0].Communication);
            Assert.IsType<JalmenexCommunication>(jalmenexTree.Inputs.Sensors[0].Channels[0].Settings[0].Communication);
        }

        [Fact]
        public void CalibrationFileIsNotALocalizationFile()
        {
            // Reading calibration.json as a localization file must throw FileFormatException.
            Assert.Throws<FileFormatException>(() =>
                new LocalizationDeserializer().Deserialize(Path.Combine(SampleFolder, "calibration.json")));
        }

        /// <summary>
        /// brireRen falls back to en when the requested ru branch is empty and uses de when it is
        /// filled; Jalmenex gives ru for uk, which is empty, and for fr, which has no branch. Both
        /// loc:Name and group:sub:Name resolve to the Name item.
        /// </summary>
        [Theory]
        [InlineData("brireRen", "ru", "loc:Name", "en de", "en")]
        [InlineData("brireRen", "de", "group:sub:Name", "en de", "de")]
        [InlineData("Jalmenex", "uk", "Name", "ru en", "ru")]
        [InlineData("Jalmenex", "fr", "Name", "ru en", "ru")]
        public void NameFallsBackToBrandLanguageWhenBranchIsEmpty(string brand, string language, string link, string filledBranches, string expected)
        {
            var localization = new Localization();
            // Maps language codes to the four branches so a row can fill branches by code; fr has
            // no entry and is never filled.
            var branches = new Dictionary<string, LocalizationBranch>
            {
                ["ru"] = localization.Ru, ["en"] = localization.En, ["de"] = localization.De, ["uk"] = localization.Uk
            };
            foreach (var branch in filledBranches.Split(' '))
                branches[branch].Items["Name"] = branch;

            // The third argument is ru in every row; only brand, language and the filled branches
            // vary.
            Assert.Equal(expected, new ValueLinker(brand, language, "ru", localization).GetName(link));
        }

        [Fact]
        public void UnknownBrandOrKeyHasNoName()
        {
            var localization = new Localization();
            localization.En.Items["Name"] = "en";

            // An unknown brand throws ArgumentException and an unknown key throws
            // KeyNotFoundException, even though the En branch is filled.
            Assert.Throws<ArgumentException>(() => new ValueLinker("Other", "en", "ru", localization).GetName("Name"));
            Assert.Throws<KeyNotFoundException>(() => new ValueLinker("brireRen", "en", "ru", localization).GetName("Other"));
        }

        /// <summary>
        /// Coefficient 0 is an error from magnitude 5.5 up, with either sign. Coefficient 1 is fine
        /// at 0.883 and 1.121 and an error at 0.881 and 1.123, so its bounds lie inside those gaps.
        /// </summary>
        [Theory]
        [InlineData(0, 5.4, false)]
        [InlineData(0, 5.5, true)]
        [InlineData(0, -5.6, true)]
        [InlineData(1, 0.883, false)]
        [InlineData(1, 0.881, true)]
        [InlineData(1, 1.121, false)]
        [InlineData(1, 1.123, true)]
        public void CoefficientOutsideToleranceIsError(int coefficient, double value, bool isError)
        {
            // A fresh sample tree per row, so setting Value affects only this row, and IsError
            // must follow the new value.
            var coefficients = LoadSample().Inputs.Sensors[0].Channels[0].CalibrationAlgorithm.CalibrationCoefficients;

            coefficients[coefficient].Value = value;

            Assert.Equal(isError, coefficients[coefficient].IsError);
        }

        private static CalibrationTree DeserializeTemporary(CalibrationTreeDeserializer deserializer, string json)
        {
            // A Guid in N format gives a unique file name, so concurrent runs do not collide on
            // the temp file.
            var path = Path.Combine(Path.GetTempPath(), $"calibration-{Guid.NewGuid():N}.json");
            File.WriteAllText(path, json);
            try
            {
                return deserializer.DeserializeCalibrationFile(path);
            }
            finally
            {
                // The file is deleted in finally, whether the deserializer returns or throws.
                File.Delete(path);
            }
        }
    }
}
