/*
 * Holds the JSON shapes for a function definition and its localization, and loaders that read them
 * from a file or an embedded resource. A definition lists inputs and outputs. Each input ties a
 * wizard parameter id to a function property name and type. Each output is a property name with a
 * localization key. Callers fill an input's Value as text, and TypedValue converts it by the
 * declared type when it is applied to the function. Localization keeps one key-to-text table per
 * language.
 */
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.KxyValidation.Model;

public class FunctionConfiguration
{
        [JsonPropertyName("version")]
        public string Version { get; set; } = null!;

        [JsonPropertyName("inputs")]
        public List<InputParameter> Inputs { get; set; } = new();
        
        [JsonPropertyName("outputs")]
        public List<OutputParameter> Outputs { get; set; } = new();
}

public class InputParameter
{
        /// <summary>
        /// The JSON key is spelled parametrID; the loaders match it ignoring case.
        /// </summary>
        [JsonPropertyName("parametrID")]
        public string? ParameterId { get; set; }

        [JsonPropertyName("name")]
        public string Name { get; set; } = null!;

        [JsonPropertyName("type")]
        public string Type { get; set; } = null!;

        /// <summary>
        /// Not read from JSON; the caller sets it from the wizard parameter.
        /// </summary>
        [JsonIgnore]
        public string? Value { get; set; }

        [JsonIgnore]
        public object? TypedValue => Type switch
        {
                "bool" => Value == "1" || string.Equals(Value, "true", StringComparison.OrdinalIgnoreCase),
                "udint" => uint.TryParse(Value, out var u) ? u : null,
                _ => Value
        };
}

public class OutputParameter
{
        [JsonPropertyName("name")]
        public string Name { get; set; } = null!;

        [JsonPropertyName("loc")]
        public string Loc { get; set; } = null!;
}

public static class FunctionConfigurationLoader
{
        /// <summary>
        /// Lets the definition files contain comments and trailing commas.
        /// </summary>
        private static readonly JsonSerializerOptions Options = new()
        {
                ReadCommentHandling = JsonCommentHandling.Skip,
                AllowTrailingCommas = true,
                PropertyNameCaseInsensitive = true
        };

        public static FunctionConfiguration LoadFromFile(string filePath)
        {
                string json = File.ReadAllText(filePath);
                return JsonSerializer.Deserialize<FunctionConfiguration>(json, Options)!;
        }

        public static FunctionConfiguration LoadFromResource(string resourceName)
        {
                var assembly = Assembly.GetExecutingAssembly();
                var assemblyName = assembly.GetName().Name;

                // Embedded resource names are prefixed with the assembly name, so callers pass
                // only the dotted path below it.
                var fullResourceName = $"{assemblyName}.{resourceName}";

                using var stream = assembly.GetManifestResourceStream(fullResourceName)
                        ?? throw new FileNotFoundException($"Embedded resource '{fullResourceName}' not found.");

                using var reader = new StreamReader(stream);
                string json = reader.ReadToEnd();
                return JsonSerializer.Deserialize<FunctionConfiguration>(json, Options)!;
        }
}


public class FunctionLocalization
{
        [JsonPropertyName("en")]
        public Dictionary<string, string> En { get; set; } = new();

        [JsonPropertyName("ru")]
        public Dictionary<string, string> Ru { get; set; } = new();

        [JsonPropertyName("de")]
        public Dictionary<string, string> De { get; set; } = new();

        public Dictionary<string, string> GetLanguage(string lang)
        {
                // Codes must match exactly in lower case; anything else throws ArgumentException
                // instead of falling back to another language.
                return lang switch
                {
                        "en" => En,
                        "ru" => Ru, 
                        "de" => De,
                        _ => throw new ArgumentException($"Unsupported language: '{lang}'")
                };
        }

        public string? GetText(string lang, string key)
        {
                var dict = GetLanguage(lang);
                // Returns null for a missing key, unlike the dictionary indexer, which throws.
                return dict.GetValueOrDefault(key);
        }
}


public static class FunctionLocalizationLoader
{
        private static readonly JsonSerializerOptions Options = new()
        {
                ReadCommentHandling = JsonCommentHandling.Skip,
                AllowTrailingCommas = true,
                PropertyNameCaseInsensitive = true
        };

        public static FunctionLocalization LoadFromResource(string resourceName)
        {
                var assembly = Assembly.GetExecutingAssembly();
                var assemblyName = assembly.GetName().Name;
                var fullResourceName = $"{assemblyName}.{resourceName}";

                using var stream = assembly.GetManifestResourceStream(fullResourceName)
                                   ?? throw new FileNotFoundException($"Embedded resource '{fullResourceName}' not found.");

                using var reader = new StreamReader(stream);
                string json = reader.ReadToEnd();
                return JsonSerializer.Deserialize<FunctionLocalization>(json, Options)!;
        }

        public static FunctionLocalization LoadFromFile(string filePath)
        {
                string json = File.ReadAllText(filePath);
                return JsonSerializer.Deserialize<FunctionLocalization>(json, Options)!;
        }
}
