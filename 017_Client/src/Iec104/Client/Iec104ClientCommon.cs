/*
 * Holds the fixed identifiers shared across the Iec104 client code: device and connector interface
 * names, module ids, numeric parameter ids for the controlled-station and sector modules, layer
 * group ids, and the list of data types the client accepts. Everything is a compile-time constant
 * except that type list, which is built once, when the class is first used.
 */
using Iec104.Common;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Iec104.Client
{
    public static class Iec104ClientCommon
    {
        public const string HelpFile = "Veltebex.Hadron.Iec104.Client.chm";

        public const string DeviceId                          = "160E 1042";
        public const string ConnectorInterfaceName            = "Nexto.IEC104_CLIENT";
        public const string ControlledStationConnectorInterfaceName = "Nexto.IEC104_CONTROLLED_STATION";

        public const string ControlledStationModuleId = "0";
        public const string SectorModuleId = "1";

        public const long ControlledStationPortNumberParameterId = 0;
        public const long ControlledStationIPAddressParameterId  = 1;
        public const long ControlledStationTimeOutT1ParameterId  = 2;
        public const long ControlledStationTimeOutT2ParameterId  = 3;
        public const long ControlledStationTimeOutT3ParameterId  = 4;
        public const long ControlledStationKParameterId          = 5;
        public const long ConnectedClientWParameterId            = 6;

        /// <summary>
        /// Starts from Iec104Types.AllTypes, removes types 13 and 14, and copies what remains into
        /// an array; Except also drops repeated entries and keeps the order of first occurrence.
        /// </summary>
        [SuppressMessage("Style", "IDE1006:Nomenclatura de Estilos", Justification = "Constant.", Scope = "member")]
        public static IReadOnlyList<int> AllClientTypes { get; } =
            Iec104Types
                .AllTypes
                .Except(new [ ] { 14, 13 })
                .ToArray();

        public const long SectorMappingsParameterListHeaderId = 10000;
        /// <summary>
        /// Mapping parameters begin two ids past the list header id, at 10002 rather than 10001.
        /// </summary>
        public const long SectorMappingsFirstParameterId = 10002;
        public const long SectorCommonAddressAsduParameterId = 10;
        public const long SectorGeneralInterrogationPeriodParameterId = 100;
        public const long SectorCounterInterrogationParameterId = 101;
        public const long SectorCommandResponseTimeOutParameterId = 102;
        public const long SectorEnableCommunicationLossEvents = 103;

        public const int DataLinkLayerGroupId = 0;
        public const int ApplicationLayerGroupId = 1;
    }
}
