/*
 * Recognizes the fixed connector names shown to the user, eight Ethernet and two serial, and
 * matches explicit connectors by module type. Name checks compare exact, case-sensitive strings,
 * so "NET1" or "net 1" never match.
 */
namespace Evsatro.Devices.Configurations.Helpers
{
    using System.Collections.Generic;
    using System.Linq;
    using _3S.ElreVia.Core.Objects;
    using CodeObject;
    using _3S.ElreVia.DeviceObject;

    public static class ExplicitConnectorHelper
    {
        public const string NET1 = "NET 1";
        public const string NET2 = "NET 2";
        public const string NET3 = "NET 3";
        public const string NET4 = "NET 4";
        public const string NET5 = "NET 5";
        public const string NET6 = "NET 6";
        public const string NETA = "NET A";
        public const string NETB = "NET B";
        public const string COM1 = "COM 1";
        public const string COM2 = "COM 2";

        public static IReadOnlyList<string> EthernetConnectorNames { get; } = new string[]
        {
                NET1, NET2, NET3, NET4, NET5, NET6, NETA, NETB
        };

        public static IReadOnlyList<string> SerialConnectorNames { get; } = new string[]
        {
                COM1, COM2
        };

        /// <summary>
        /// Ethernet names come first, then serial names. Static initializers run in text order, so
        /// this line must stay below the two lists it reads; otherwise they would still be null
        /// here.
        /// </summary>
        public static IReadOnlyList<string> Connectors { get; } = EthernetConnectorNames.Concat(SerialConnectorNames).ToList().AsReadOnly();


        public static bool IsMasterToolExplicitConnector(string visibleName)
        {
            return !string.IsNullOrEmpty(visibleName) && Connectors.Contains(visibleName);
        }
        /// <summary>
        /// An object that is not an IExplicitConnector, or that has a null name, becomes an empty
        /// string and gives false.
        /// </summary>
        public static bool IsMasterToolExplicitConnector(IMetaObject objMo)
        {
            var visibleName = (objMo.Object as IExplicitConnector)?.VisibleInterfaceName ?? string.Empty;

            return !string.IsNullOrEmpty(visibleName) && Connectors.Contains(visibleName);
        }

        public static bool IsConnector(IExplicitConnector conn, int connModuleType)
        {
            return conn.ModuleType.Equals(connModuleType);
        }

        /// <summary>
        /// A null stub, or a conversion that yields null, gives false instead of an exception.
        /// </summary>
        public static bool IsConnector(IMetaObjectStub conn, int connModuleType)
        {
            var explicitConnector = conn?.To<IExplicitConnector>();

            if (explicitConnector is null)
            {
                return false;
            }

            return IsConnector(explicitConnector, connModuleType);
        }
    }
}
