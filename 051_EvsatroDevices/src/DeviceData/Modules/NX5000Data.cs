/*
 * Models a module that offers its explicit Ethernet connectors as redundancy options.
 * GetEthernetConnectors selects the connectors of module type Eth0ConnectorModuleType.
 * RedundancyOptionsDevice yields one entry per connector, carrying that connector's parameter 1
 * value. Verification is left entirely to the base class.
 */
namespace Evsatro.Devices.DeviceData.Modules
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using _3S.ElreVia.DeviceObject;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.DeviceData.DevicesBase;
    using Evsatro.Devices.Redundancy;
    using Evsatro.Devices.Verification;
    using Evsatro.DiagramEditor.Verifications;

    #endregion

    [Serializable]
	//// Work also as IHasRedundancyOptions class as of monday 06 july 2017
    public class NX5000Data : ModuleDataBase, IVerifiableOnCompilation, IHasRedundancyOptions
    {
        public const int Eth0ConnectorModuleType = 60000;
        public NX5000Data() 
            : base()
        {
        }

        public NX5000Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        /// <summary>
        /// Lazily evaluated: each enumeration queries the connectors again, and it yields nothing
        /// when the device has none.
        /// </summary>
        public IEnumerable<RedundancyOptionsDevice> RedundancyOptionsDevice
        {
            get
            {
                foreach (var connector in GetEthernetConnectors())
                {
                    var parameter = ParameterHelper.GetConnectorParameter(1L, connector);
                    yield return new RedundancyOptionsDevice(parameter.Value, DeviceName, MetaObject.ObjectGuid, connector);
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "It's better this way")]
        public IEnumerable<IExplicitConnector> GetEthernetConnectors()
        {
            return ParameterHelper.GetExplicitConnectors(DeviceObject, Eth0ConnectorModuleType);
        }

        /// <summary>
        /// Forwards both verification passes unchanged to the base, including the afterCompile
        /// flag.
        /// </summary>
        public override void Verify(IVerifier verifier, bool afterCompile)
        {
            base.Verify(verifier, afterCompile);
        }
    }
}
