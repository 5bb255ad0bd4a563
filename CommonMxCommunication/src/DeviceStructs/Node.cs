using System.Collections.Generic;

namespace CommonMxCommunication.DeviceStructs
{
    /// <summary>
    /// A node of a device's configuration tree: its value description and its child nodes.
    /// </summary>
    public class Node
    {
        public NodeProperty Property { get; set; }

        public List<Node> Children { get; } = new List<Node>();
    }

    /// <summary>
    /// Type of a node's value and its size (in bits for an enumeration).
    /// </summary>
    public struct NodeProperty
    {
        public ValueTypes ValueType { get; set; }

        public int ValueSize { get; set; }
    }
}
