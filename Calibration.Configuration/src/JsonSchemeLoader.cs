/*
 * Reads the schema text from a resource embedded in this assembly and parses it into a JSchema.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Schema;

namespace Calibration.Configuration
{
    public class JsonSchemeLoader
    {
        public JSchema Load()
        {
            var assembly = Assembly.GetExecutingAssembly();
            var anotherSchemeResource = GetResourceFromAssembly(assembly.GetManifestResourceNames().ToList(), "Scheme.json");
            string schemeJson;
            using (var stream = assembly.GetManifestResourceStream(anotherSchemeResource))
            using (var reader = new StreamReader(stream))
            {
                schemeJson = reader.ReadToEnd();
            }

            return JSchema.Parse(schemeJson);
        }

        private static string GetResourceFromAssembly(List<string> allResourcesNames, string targetResource)
        {
            foreach (var resource in allResourcesNames)
            {
                // This is a substring match, so a namespaced name such as
                // "Calibration.Configuration.Scheme.json" also matches. The first matching name in
                // the manifest list is used.
                if (resource.Contains(targetResource))
                    return resource;
            }

            return string.Empty;
        }
    }
}
