/*
 * Carries a string area size together with its strings, both as text and as raw byte lists;
 * copying the struct copies the list references, not the lists.
 */
using System.Collections.Generic;

namespace CommonMxCommunication.DeviceStructs
{
    public struct StructContainerStringCollection
    {
        public int StringAreaSize { get; set; }

        public List<string> Strings { get; set; }

        public List<List<byte>> RawStrings { get; set; }
    }
}
