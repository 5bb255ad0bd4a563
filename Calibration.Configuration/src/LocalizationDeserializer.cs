/*
 * Builds a Localization from a JSON file by copying each property of the top-level en, ru, de and
 * uk objects into that language's Items as a name and value pair. The JSON is parsed as dynamic
 * objects, so properties are looked up by name at runtime.
 */
using System.IO;
using Newtonsoft.Json;
using Calibration.Configuration.LocalizationTree;
namespace Calibration.Configuration
{
    public class LocalizationDeserializer :ILocalizationDeserializer
    {
       public Localization Deserialize(string path)
       {
            Localization localization = new Localization();

            // The reader is disposed when this block ends, even if parsing or an Add throws.
            using (StreamReader reader = File.OpenText(path))
            {
                dynamic localizationDynamic = JsonConvert.DeserializeObject(reader.ReadToEnd());
                // The null-conditional checks also cover JSON text "null", which parses to null,
                // so it is rejected too.
                if (localizationDynamic?.en == null && localizationDynamic?.ru == null && localizationDynamic?.de == null && localizationDynamic?.uk == null)
                {
                    throw new FileFormatException();
                }
                if (localizationDynamic.en != null)
                {
                    foreach (var item in localizationDynamic.en)
                    {
                        // item.Value is the JSON token, and its Value is the plain underlying
                        // value, such as a string.
                        localization.En.Items.Add(item.Name, item.Value.Value);
                    }
                }
                if (localizationDynamic.ru != null)
                {
                    foreach (var item in localizationDynamic.ru)
                    {
                        localization.Ru.Items.Add(item.Name, item.Value.Value);
                    }
                }
                if(localizationDynamic.de != null)
                {
                    foreach (var item in localizationDynamic.de)
                    {
                        localization.De.Items.Add(item.Name, item.Value.Value);
                    }
                }
                if(localizationDynamic.uk != null)
                {
                    foreach (var item in localizationDynamic.uk)
                    {
                        localization.Uk.Items.Add(item.Name, item.Value.Value);
                    }
                }
            }

            return localization;
        }
    }
}
