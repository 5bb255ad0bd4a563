/*
 * Reads a two-level table from a JSON resource embedded in the assembly, once at construction, and
 * serves text lookups for the single language fixed at construction. The function version chooses
 * which resource is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;

public class FunctionTextData
{
    /// <summary>
    /// The outer key is the language and the inner key is the text key; the constructor replaces
    /// the whole dictionary after loading.
    /// </summary>
    public Dictionary<string, Dictionary<string, string>> Translations { get; set; } =
        new Dictionary<string, Dictionary<string, string>>();
}

public class MellelixConnectionFunctionDictionary
{
    private readonly string _language;

    /// <summary>
    /// Uses the Legacy resource by default.
    /// </summary>
    public MellelixConnectionFunctionDictionary(string language)
        : this(language, MellelixConnectionFunctionVersion.Legacy)
    {
    }

    private FunctionTextData TextData { get; } = new();
    
    public MellelixConnectionFunctionDictionary(string language, MellelixConnectionFunctionVersion functionVersion)
    {
        _language = language;

        var assembly = typeof(MellelixConnectionFunctionDictionary).Assembly;
        // Any enum value other than Version130 or Legacy throws before a resource is opened.
        string resourceName = functionVersion == MellelixConnectionFunctionVersion.Version130
            ? "ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection.MellelixConnectionFunctionTextValues130.json"
            : functionVersion == MellelixConnectionFunctionVersion.Legacy
                ? "ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection.MellelixConnectionFunctionTextValues.json"
                : throw new ArgumentOutOfRangeException(nameof(functionVersion), functionVersion, null);

        using Stream stream = assembly.GetManifestResourceStream(resourceName)
            ?? throw new InvalidOperationException($"MELLELIX360 connection function resource '{resourceName}' was not found.");
        using var reader = new StreamReader(stream);
        var json = reader.ReadToEnd();
        // The expected shape is an object of string maps, e.g. {"en":{"k":"Start"}}; a JSON null
        // yields null, while other shapes throw JsonException.
        var d = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(json);
        if (d == null) throw new Exception($"{nameof(MellelixConnectionFunctionDictionary)} could not be loaded.");
        TextData.Translations = d;
    }

    public string GetText(string key)
    {
        // A language missing from the table throws KeyNotFoundException here. Only a key missing
        // within a known language returns the placeholder, e.g. key x gives "mellelix connection text
        // not found for key='x'".
        if (!TextData.Translations[_language].ContainsKey(key))
            return $"mellelix connection text not found for key='{key}'";
        return TextData.Translations[_language][key];
    }
}
