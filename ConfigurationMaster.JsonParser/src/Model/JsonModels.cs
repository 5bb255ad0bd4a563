/*
 * Defines the object tree that the configuration JSON deserializes into: a title page plus blocks,
 * each holding steps, step logic and nested else branches. Blocks, steps and else branches sit
 * under keys that are not fixed. Each of these levels first lands as raw JsonElement values in an
 * extension-data dictionary, and a separate method (ParseBlocks, ParseSteps, ParseElse) must run
 * before the typed dictionary is read. Those methods deserialize with default options, so keys
 * inside blocks must match the JsonPropertyName spellings exactly, including "parametrs" and
 * "Copy".
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ConfigurationMaster.JsonParser.Model
{
    // Класс для описания корневого объекта JSON
    public class JsonRoot
    {
        /// <summary>
        /// titlePage is the only declared root key and is required, so its absence throws; every
        /// other root key is collected into DynamicBlocks.
        /// </summary>
        [JsonPropertyName("titlePage")]
        public required JsonTitlePage TitlePage { get; set; }

        // Хранение динамических блоков
        [JsonExtensionData]
        public Dictionary<string, System.Text.Json.JsonElement>? DynamicBlocks { get; set; }

        // Парсинг динамических блоков в словарь
        public Dictionary<string, JsonBlock>? BlocksDictionary { get; set; }

        // Метод для дополнительного парсинга динамических блоков
        public void ParseBlocks()
        {
            // Rebuilt on each call, so a repeat call does not add duplicates; it stays empty, not
            // null, when there are no extra keys.
            BlocksDictionary = new Dictionary<string, JsonBlock>();

            if (DynamicBlocks == null)
                return;

            foreach (var block in DynamicBlocks)
            {
                // Only keys starting with "block" in any case, such as "block1" or "BlockMain",
                // become blocks; other unknown root keys are ignored.
                if (block.Key.StartsWith("block", StringComparison.OrdinalIgnoreCase))
                {
                    // Default options make names inside the block case-sensitive; a block lacking
                    // blockName, options or steps throws JsonException out of ParseBlocks.
                    JsonBlock? parsedBlock = JsonSerializer.Deserialize<JsonBlock>(block.Value.GetRawText());

                    // Добавляем блок в BlocksDictionary
                    BlocksDictionary.Add(block.Key, parsedBlock!);
                }
            }
        }
    }

    // Класс для структуры блока
    public class JsonBlock
    {
        [JsonPropertyName("blockName")]
        public required JsonValueItem BlockName { get; set; }

        [JsonPropertyName("options")]
        public required JsonBlockOptions Options { get; set; }

        /// <summary>
        /// Steps is itself a container with dynamic keys; its StepsDictionary stays null until
        /// ParseSteps runs on it.
        /// </summary>
        [JsonPropertyName("steps")]
        public required JsonSteps Steps { get; set; }
    }

    public class JsonBlockOptions
    {
        [JsonPropertyName("scaling")]
        public string? Scaling { get; set; }

        [JsonPropertyName("vision")]
        public string? Vision { get; set; }
    }

    /// <summary>
    /// Read with the root's case-insensitive options, unlike blocks, so its keys may differ in case
    /// from the attributes.
    /// </summary>
    public class JsonTitlePage
    {

        [JsonPropertyName("titlePageName")]
        public required JsonValueItem TitlePageName { get; set; }

        [JsonPropertyName("options")]
        public JsonTitlePageOptions? Options { get; set; }

        [JsonPropertyName("modes")]
        public List<JsonMode>? Modes { get; set; }
    }

    public class JsonTitlePageOptions
    {
        [JsonPropertyName("scaling")]
        public string? Scaling { get; set; }
    }

    public class JsonMode
    {
        [JsonPropertyName("options")]
        public JsonModeOptions? Options { get; set; }

        [JsonPropertyName("buttons")]
        public List<JsonButton>? Buttons { get; set; }
    }

    public class JsonModeOptions
    {
        [JsonPropertyName("description")]
        public JsonDescription? Description { get; set; }
    }

    public class JsonButton
    {
        [JsonPropertyName("buttonName")]
        public required JsonValueItem ButtonName { get; set; }

        /// <summary>
        /// Required yet nullable: the "function" key must be present, but its value may be null.
        /// </summary>
        [JsonPropertyName("function")]
        public required string? Function { get; set; }
    }

    public class JsonDescription
    {
        [JsonPropertyName("text")]
        public string? Text { get; set; }

        [JsonPropertyName("htmlUrl")]
        public string? HtmlUrl { get; set; }
    }

    public class JsonSteps
    {
        [JsonPropertyName("options")]
        public JsonStepsOptions? Options { get; set; }

        // Хранение динамических шагов
        [JsonExtensionData]
        public Dictionary<string, System.Text.Json.JsonElement>? DynamicSteps { get; set; }

        // Парсинг динамических шагов
        public Dictionary<string, JsonStep>? StepsDictionary { get; set; }

        // Метод для дополнительного парсинга динамических шагов
        public void ParseSteps()
        {
            // Unlike blocks, every extra key other than "options" is taken as a step, with no name
            // prefix required.
            StepsDictionary = new Dictionary<string, JsonStep>();

            if (DynamicSteps == null)
                return;

            foreach (var step in DynamicSteps)
            {
                var stepJson = step.Value.GetRawText();
                // A step that fails to deserialize is logged and left out, so the other steps and
                // the rest of the block still load.
                try
                {
                    JsonStep? parsedStep = JsonSerializer.Deserialize<JsonStep>(stepJson)!;
                    StepsDictionary.Add(step.Key, parsedStep);
                }
                catch (JsonException e)
                {
                    Console.WriteLine(e.ToString());
                }
            }
        }
    }

    public class JsonStepsOptions
    {
        [JsonPropertyName("stepPanel")]
        public string? StepPanel { set; get; }
    }

    public class JsonStep
    {
        [JsonPropertyName("stepName")]
        public required JsonValueItem StepName { get; set; }

        [JsonPropertyName("options")]
        public JsonStepOptions? Options { get; set; }

        /// <summary>
        /// Binds only the key spelled "parametrs"; a key spelled "parameters" is ignored like any
        /// other unknown key.
        /// </summary>
        [JsonPropertyName("parametrs")]
        public List<JsonParameter>? Parameters { get; set; }

        /// <summary>
        /// Collected across all blocks by JsonParser.Parse and passed to its recursive ParseElse.
        /// </summary>
        [JsonPropertyName("stepLogic")]
        public List<JsonStepLogic>? StepLogic { get; set; }

        [JsonPropertyName("trees")]
        public List<JsonTree>? Trees { get; set; }

        [JsonPropertyName("groups")]
        public List<JsonGroup>? Groups { get; set; }
    }

    public class JsonStepLogic
    {
        /// <summary>
        /// One condition and outcome; further branches sit under keys starting with "Else", such as
        /// "Else1", and each is itself a JsonStepLogic that may hold its own Else keys.
        /// </summary>
        [JsonPropertyName("id")]
        public string? Id { get; set; }

        [JsonPropertyName("if")]
        public JsonCondition? If { get; set; }

        [JsonPropertyName("then")]
        public JsonThen? JsonThen { get; set; }

        // Хранение динамических Else-блоков
        [JsonExtensionData]
        public Dictionary<string, System.Text.Json.JsonElement>? DynamicElse { get; set; }

        // Парсинг динамических Else-блоков
        public Dictionary<string, JsonStepLogic>? ElseDictionary { get; set; }

        // Метод для дополнительного парсинга динамических Else-блоков
        public void ParseElse()
        {
            // Rebuilt on each call and parses one level only; deeper levels are reached through
            // JsonParser.ParseElse calling this on every branch.
            ElseDictionary = new Dictionary<string, JsonStepLogic>();

            if (DynamicElse == null)
                return;

            foreach (var elem in DynamicElse)
            {
                // Extra keys not starting with "Else", in any case, are dropped.
                if (elem.Key.StartsWith("Else", StringComparison.OrdinalIgnoreCase))
                {
                    JsonStepLogic? parsedElse = JsonSerializer.Deserialize<JsonStepLogic>(elem.Value.GetRawText());

                    // Добавляем блок в ElseDictionary
                    ElseDictionary.Add(elem.Key, parsedElse!);
                }
            }
        }
    }

    public class JsonThen
    {
        [JsonPropertyName("treeNum")]
        public string? TreeNum { get; set; }

        [JsonPropertyName("parametrs")]
        public Dictionary<string, JsonParameterAction>? Parameters { get; set; }

        [JsonPropertyName("description")]
        public JsonDescription? Description { get; set; }

        [JsonPropertyName("groupVision")]
        public List<string>? GroupVision { get; set; }

        [JsonPropertyName("stepName")]
        public JsonValueItem? StepName { get; set; }
    }

    public class JsonTree
    {
        [JsonPropertyName("treeNum")]
        public string? TreeNum { get; set; }

        [JsonPropertyName("stepName")]
        public JsonValueItem? StepName { get; set; }

        [JsonPropertyName("options")]
        public JsonTreeOptions? Options { get; set; }

        [JsonPropertyName("parametrs")]
        public List<JsonParameter>? Parameters { get; set; }

        [JsonPropertyName("groups")]
        public List<JsonGroup>? Groups { get; set; }
    }

    public class JsonTreeOptions
    {
        [JsonPropertyName("description")]
        public JsonDescription? Description { get; set; }
    }

    public class JsonGroup
    {
        [JsonPropertyName("groupName")]
        public JsonValueItem? GroupName { get; set; }

        [JsonPropertyName("options")]
        public JsonGroupOptions? Options { get; set; }

        /// <summary>
        /// The C# name is Parametrs here, but the JSON key is the same "parametrs" used elsewhere.
        /// </summary>
        [JsonPropertyName("parametrs")]
        public List<JsonParameter>? Parametrs { get; set; }
    }

    public class JsonGroupOptions
    {
        [JsonPropertyName("groupName")]
        public JsonValueItem? GroupName { get; set; }

        [JsonPropertyName("description")]
        public JsonDescription? Description { get; set; }
    }

    public class JsonStepOptions
    {
        [JsonPropertyName("description")]
        public JsonDescription? Description { get; set; }

        [JsonPropertyName("vision")]
        public string? Vision { get; set; }

        [JsonPropertyName("buttons")]
        public List<JsonButton>? Buttons { get; set; }

        [JsonPropertyName("deviceControl")]
        public string? DeviceControl { get; set; }
    }

    public class JsonParameter
    {
        [JsonPropertyName("parametrID")]
        public string? ParametrID { get; set; }

        [JsonPropertyName("defaultName")]
        public JsonValueItem? DefaultName { get; set; }

        [JsonPropertyName("options")]
        public JsonParameterOptions? Options { get; set; }

        [JsonPropertyName("com")]
        public JsonCom? Com { get; set; }
    }

    public class JsonParameterOptions
    {
        [JsonPropertyName("description")]
        public JsonDescription? Description { get; set; }

        [JsonPropertyName("graph")]
        public string? Graph { get; set; }

        /// <summary>
        /// Capitalized "Copy"; inside a block, under default options, a key spelled "copy" does not
        /// bind.
        /// </summary>
        [JsonPropertyName("Copy")]
        public string? Copy { get; set; }
    }

    public class JsonCom
    {
        [JsonPropertyName("UID")]
        public string? UID { get; set; }
    }

    public class JsonCondition
    {
        /// <summary>
        /// The "if" and "then" parts share one shape: the names under "parametrs" mapped to
        /// actions.
        /// </summary>
        [JsonPropertyName("parametrs")]
        public Dictionary<string, JsonParameterAction>? Parameters { get; set; }
    }

    public class JsonParameterAction
    {
        /// <summary>
        /// All three are strings; a JSON number or boolean here, such as "active": true, throws
        /// JsonException rather than being converted.
        /// </summary>
        [JsonPropertyName("selectedOption")]
        public string? SelectedOption { get; set; }

        [JsonPropertyName("active")]
        public string? Active { get; set; }

        [JsonPropertyName("value")]
        public string? Value { get; set; }
    }

    /// <summary>
    /// Wraps the {"value": ...} objects used for names, so "stepName": {"value": "Start"} gives
    /// Value "Start".
    /// </summary>
    public class JsonValueItem
    {
        [JsonPropertyName("value")]
        public string? Value { get; set; }
    }
}
