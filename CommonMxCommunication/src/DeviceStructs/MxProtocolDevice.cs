/*
 * Bundles a parsed device for use by the rest of the program: the configuration node tree, its
 * complex types, name, version, decoded and raw string tables, and the raw device whose container
 * ids it exposes. All values come in through the constructor and are stored as given. Only
 * AllNodesFlatten is derived, by walking the tree once on first read.
 */
using System.Collections;
using System.Collections.Generic;

namespace CommonMxCommunication.DeviceStructs
{
    /// <summary>
    /// Класс представляет собой удобную моделью устройства, с которым удобно работать
    /// </summary>
    public class MxProtocolDevice
    {
        public IList<string> StringCollection { get; private set; }

        public IList<List<byte>> RawStringCollection { get; private set; }

        public IEnumerable<int> DeviceContainers => _rawDevice.ContainersIds;

        /// <summary>
        /// Cache for AllNodesFlatten; it stays null until the first read.
        /// </summary>
        private IReadOnlyList<Node> _allNodesFlatten;
        
        public List<Node> ComplexTypes { get; private set; }

        private readonly MxRawDevice _rawDevice;

        public Node ConfigurationTree { get; }

        public string Version { get; }

        public string Name { get; }


        public IReadOnlyList<Node> AllNodesFlatten
        {
            get
            {
                // The list is built only once, so nodes added to or removed from ConfigurationTree
                // afterwards do not appear in the returned list.
                if (_allNodesFlatten == null)
                {
                    List<Node> allNodes = new List<Node>();

                    allNodes.AddRange(FlatTree(ConfigurationTree));
                    _allNodesFlatten = allNodes;
                }

                return _allNodesFlatten;
            }
        }

        public MxProtocolDevice(Node configurationTree,List<Node> complexTypes, MxRawDevice rawDevice, string deviceName,
            string version, IList<string> stringCollection, IList<List<byte>> rawStringCollection)
        {
            _rawDevice = rawDevice;
            ConfigurationTree = configurationTree;
            ComplexTypes = complexTypes;
            Name = deviceName;
            Version = version;
            StringCollection = stringCollection;
            RawStringCollection = rawStringCollection;
        }

        

        /// <summary>
        /// Lists a node and then, depth first, each child's subtree in Children order, so a root
        /// with children A (holding A1) and B gives root, A, A1, B. Each recursion level builds its
        /// own list and copies it into the caller's.
        /// </summary>
        private IEnumerable<Node> FlatTree(Node node)
        {
            List<Node> nodes = new List<Node>() { node };
            foreach (var child in node.Children)
            {
                nodes.AddRange(FlatTree(child));
            }
            return nodes;

        }
    }
}
