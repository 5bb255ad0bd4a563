/*
 * Loads a commented JSON file mapping language to key to text, and resolves keys for the one
 * language chosen at construction.
 */
using System.Text.Json;

namespace ConfigurationMaster.JsonParser;

public class Localization
{
    private readonly Dictionary<string, Dictionary<string, string>> _translations;
    public readonly string Language;

    public Localization(string fileName, string language = "ru")
    {
        Language = language;
        var localizationText = JsonParser.GetCleanJson(File.ReadAllText(fileName));
        var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
        _translations = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(localizationText, options);
    }

    public string GetString(string loc)
    {
        // Every "loc:" occurrence is removed, so "loc:title" is looked up as "title"; an unknown
        // key throws, and an unknown language fails at the indexer.
        loc = loc.Replace("loc:", "");
        if (_translations[Language].ContainsKey(loc)) 
            return _translations[Language][loc];
        
        throw new Exception($"Localization for '{loc}' not found");
    }
}
