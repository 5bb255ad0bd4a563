/*
 * Turns a configuration written as JSON with // line comments into a JsonRoot tree. Parse strips
 * the comments through GetCleanJson and deserializes the text. It then runs three passes in a
 * fixed order: blocks, then each block's steps, then the else branches of every step's logic. The
 * order matters because each pass reads a dictionary that the previous pass fills.
 */
using ConfigurationMaster.JsonParser.Model;
using System.Text;
using System.Text.Json;

namespace ConfigurationMaster.JsonParser
{
    public class JsonParser 
    {
        private readonly string _fileName;
        public JsonParser(string fileName)
        {
            _fileName = fileName;
        }
        public JsonRoot? Parse(string? jsonText = null)
        {
            try
            {
                // Text passed in wins; the file named at construction is read only when jsonText
                // is null, and a missing file throws an exception the JsonException handler does
                // not catch.
                var text = jsonText ?? File.ReadAllText(_fileName, Encoding.UTF8);
                var options = new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true
                };

                var root = JsonSerializer.Deserialize<JsonRoot>(GetCleanJson(text), options);
                if (root is null)
                    return null;

                root.ParseBlocks();
                foreach (var block in root.BlocksDictionary)
                    block.Value.Steps.ParseSteps();

                // Flattens the logic entries of every step in every block into one list; steps
                // without stepLogic add nothing instead of failing.
                var stepsLogic = root.BlocksDictionary.SelectMany(block => block.Value.Steps.StepsDictionary.Select(step => step.Value))
                    .SelectMany(step => step.StepLogic ?? Enumerable.Empty<JsonStepLogic>())
                    .ToList();

                ParseElse(stepsLogic);

                return root;
            }
            catch (System.Text.Json.JsonException e)
            {
                // JsonExceptions from the root, block or else passes end here as null; step-level
                // errors are already absorbed inside ParseSteps.
                Console.WriteLine(e);
                return null;
            }
        }

        // Функция для удаления комментариев из JSON
        public static string GetCleanJson(string text)
        {
            StringBuilder cleanJsonText = new();
            // Splitting on both CRLF and LF means each source line is handled separately whatever
            // line ending the text uses.
            foreach (var line in text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None))
            {
                // Whole-line comments are dropped; other lines are cut at the first // outside a
                // string, so `"a//b": 1 // note` keeps `"a//b": 1 `.
                if (line.TrimStart().StartsWith("//"))
                    continue;

                var cleanLine = line;
                int index = IndexOfComment(line);
                if (index != -1)
                    cleanLine = line.Substring(0, index);

                cleanJsonText.AppendLine(cleanLine);
            }

            return cleanJsonText.ToString();
        }

        /// <summary>
        /// Tracks whether the scan is inside a double-quoted string; a backslash there skips the
        /// next character, so an escaped quote cannot end the string early.
        /// </summary>
        private static int IndexOfComment(string line)
        {
            bool inString = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (inString)
                {
                    if (c == '\\') i++;
                    else if (c == '"') inString = false;
                }
                else if (c == '"') inString = true;
                else if (c == '/' && i + 1 < line.Length && line[i + 1] == '/') return i;
            }
            return -1;
        }

        /// <summary>
        /// Depth-first: each entry's Else keys are parsed, then the same pass recurses into those
        /// branches, so else chains of any depth are filled.
        /// </summary>
        internal static void ParseElse(List<JsonStepLogic> list)
        {
            foreach (var item in list)
            {
                item.ParseElse();
                ParseElse(item.ElseDictionary.Select(e => e.Value).ToList());
            }
        }
    }
}
