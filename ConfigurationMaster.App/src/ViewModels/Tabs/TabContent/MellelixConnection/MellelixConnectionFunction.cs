/*
 * Reads an embedded JSON resource once, in the constructor, into a table of text keyed first by
 * language and then by text key. Lookups then serve text only for the language fixed at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;

public class FunctionTextData
{
    public Dictionary<string, Dictionary<string, string>> Translations { get; set; } = new();
}
public class MellelixConnectionFunctionDictionary
{
    private FunctionTextData TextData { get; } = new();

    private readonly string _language;

    public MellelixConnectionFunctionDictionary(string language)
    {
        _language = language;
        var assembly = typeof(MellelixConnectionFunctionDictionary).Assembly;

        using (var stream = assembly.GetManifestResourceStream("ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection.MellelixConnectionFunctionTextValues.json"))
        using (var reader = new StreamReader(stream))
        {
            var json = reader.ReadToEnd();
            var loadedTranslations = System.Text.Json.JsonSerializer
                .Deserialize<Dictionary<string, Dictionary<string, string>>>(json);

            if (loadedTranslations == null)
            {
                // A JSON null gives no table, so construction fails here rather than at a later
                // lookup.
                throw new Exception("MellelixConnectionFunctionDictionary could not be loaded.");
            }

            TextData.Translations = loadedTranslations;
        }
    }

    public string GetText(string key)
    {
        // A missing key returns a readable placeholder, but the outer indexer throws if the
        // language itself is absent from the table.
        if (!TextData.Translations[_language].ContainsKey(key))
        {
            return $"mellelix connection text not found for key='{key}'";
        }

        return TextData.Translations[_language][key];
    }
}
