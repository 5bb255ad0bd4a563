/*
 * Serves every resource lookup from one embedded resources blob and ignores the requested culture.
 * On the first lookup it finds the first manifest resource whose name ends with
 * "external.resources", reads all its entries into a dictionary and caches it. Later lookups only
 * consult that dictionary. Unknown names return null instead of throwing.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;

using Expressions;

#endregion

namespace Windows.ReplicationUtility.DomainLayer
{
    public sealed class ProjectResourceManagerProxy : ResourceManager
    {
        /// <summary>
        /// Null until the first lookup succeeds, so a failed load is retried on the next call.
        /// </summary>
        private Dictionary<string, object> _resourceDictionary;

        private object GetResource(string resourceName)
        {
            if (this._resourceDictionary == null)
            {
                var executingAssembly = Assembly.GetExecutingAssembly();
                var resourceCollectionName =
                    executingAssembly
                        .GetManifestResourceNames()
                        .FirstOrDefault(item => item.EndsWith("external.resources"));
                var stream = executingAssembly.GetManifestResourceStream(resourceCollectionName);

                // Thrown on the first lookup when the embedded resource cannot be opened; the
                // cache stays null.
                if (stream == null)
                {
                    throw new InvalidOperationException();
                }

                using (var resourceReader = new ResourceReader(stream))
                {
                    // Entry keys are turned into strings so lookups can use the plain resource name.
                    this._resourceDictionary = resourceReader.GetDictionaryEntries()
                        .ToDictionary(
                            key => key.Key.ToString(), element => element.Value);
                }
            }

            object value;
            if (!this._resourceDictionary.TryGetValue(resourceName, out value))
            {
                // Returning null lets callers tell a missing entry from a present one.
                return null;
            }

            return value;
        }

        /// <summary>
        /// The culture argument is ignored, so every culture gets the same value.
        /// </summary>
        public override object GetObject(string name, CultureInfo culture)
        {
            return this.GetResource(name);
        }

        public override object GetObject(string name)
        {
            return this.GetObject(name, CultureInfo.CurrentCulture);
        }
    }
}
