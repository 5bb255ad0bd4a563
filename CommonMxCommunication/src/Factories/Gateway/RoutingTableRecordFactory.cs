/*
 * Builds routing table records either by parsing a colon-separated string or from typed route
 * parts keyed by the route class. The string path picks the record kind from the number of colons.
 * The typed path looks up a constructor delegate by exact Type. Both tables are static and are
 * filled once during type initialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Configurer.CommonObjects.GatewayClasses;
using CommonMxCommunication.DeviceStructs.Gateway;

namespace CommonMxCommunication.Factories.Gateway
{
    public static class RoutingTableRecordFactory
    {
        /// <summary>
        /// This signature is shared by the typed creators and matches the record constructors that
        /// take each route part plus the position and the duplicate flag.
        /// </summary>
        private delegate IRoutingTableRecord CreateRecordByType(IRouteInterface interfaceIn,
            IRoutePort portIn, IRouteSlaveId slaveIdIn,
            IRouteInterface interfaceOut, IRoutePort portOut,
            IRouteSlaveId slaveIdOut, RouteProtocolConversion protocol,
            IRouteComment comment, int position, bool isDuplicateError);

        /// <summary>
        /// Keyed by colon count: 4 gives a short record, 5 a middle one and 6 a long one. Key 0
        /// ignores the input and builds a long record from a fixed string at the given position.
        /// </summary>
        private static readonly Dictionary<int, Func<string, int, IRoutingTableRecord>> RecordsCreatorByString =
            new Dictionary<int, Func<string, int, IRoutingTableRecord>>()
        {
            {0,(value,position) => new RoutingTableLongRecord("0:0:1:0:0:1:P",position)},
            {4,(value,position) => new RoutingTableShortRecord(value,position)},
            {5,(value,position) => new RoutingTableMiddleRecord(value,position)},
            {6,(value,position) => new RoutingTableLongRecord(value,position)}
        };

        /// <summary>
        /// Both route types map to RoutingTableLongRecord, with every argument passed through.
        /// </summary>
        private static readonly Dictionary<System.Type, CreateRecordByType> RecordsCreatorByType =
            new Dictionary<System.Type, CreateRecordByType>()
        {
            {typeof(UARTMasterRoute), (interfaceIn,portIn,slaveIdIn,interfaceOut,portOut,slaveIdOut,protocol,comment,position,isDuplicateError) =>
                new RoutingTableLongRecord(interfaceIn,portIn,slaveIdIn,interfaceOut,portOut,slaveIdOut,protocol,comment, position, isDuplicateError)},
            {typeof(EthernetMasterRoute),
                (interfaceIn, portIn, slaveIdIn, interfaceOut, portOut, slaveIdOut, protocol, comment, position,
                        isDuplicateError) =>
                    new RoutingTableLongRecord(interfaceIn, portIn, slaveIdIn, interfaceOut, portOut, slaveIdOut,
                        protocol, comment, position, isDuplicateError)}
        };
        public static IRoutingTableRecord Create(string value, int position)
        {
            // Counts colons: "a:b:c:d:e" has 4 and becomes a short record. A null value throws
            // ArgumentNullException.
            int symbolLenght = value.Count(separator => separator == ':');
            // Any other count, such as 3 or 7, becomes 0, so the fallback entry is used instead of
            // a missing key.
            symbolLenght = symbolLenght == 4 || symbolLenght == 5 || symbolLenght == 6? 
                symbolLenght : 0; 
            return RecordsCreatorByString[symbolLenght](value, position);
        }
        public static IRoutingTableRecord Create(System.Type recordType,IRouteInterface interfaceIn,
            IRoutePort portIn, IRouteSlaveId slaveIdIn,
            IRouteInterface interfaceOut, IRoutePort portOut,
            IRouteSlaveId slaveIdOut, RouteProtocolConversion protocol,
            IRouteComment comment, int position, bool isDuplicateError)
        {
            // Looks up the Type exactly. A type not in the table, including a subclass of a listed
            // route, throws KeyNotFoundException.
            return RecordsCreatorByType[recordType](interfaceIn, portIn, slaveIdIn, interfaceOut, portOut,
                slaveIdOut, protocol, comment, position,isDuplicateError);
        }
    }
}
