/*
 * Declares how the fieldbus tree of a wizard target is built. Slaves and masters are made from a
 * display name and device identification. Entry ports group masters, slaves and an optional
 * interface, and a fieldbus wraps the entry ports, so callers create the leaves first and pass
 * them upward.
 */
using TargetWizard.TargetModels;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Components;
using System.Collections.Generic;

namespace TargetWizard.Fieldbuses
{
    [Interface]
    public interface IWizardFieldbusFactory
    {
        IWizardFieldbusSlave CreateSlave(string displayName, IDeviceIdentification identification, string? baseName = null, int? maxCount = null);
        IWizardFieldbusMaster CreateMaster(string displayName, IDeviceIdentification identification, IEnumerable<IWizardFieldbusSlave>? slaves = null, string? baseName = null, int? maxSlavesCount = null);
        IWizardFieldbusInterface CreateInterface(string displayName, IDeviceIdentification identification, string? baseName = null);
        IWizardFieldbusEntryPort CreateEntryPoint(string displayName, IEnumerable<IWizardFieldbusMaster> masters, IEnumerable<IWizardFieldbusSlave> slaves, IWizardFieldbusInterface? fieldbusIterface = null);
        IWizardFieldbus CreateFieldbus(IEnumerable<IWizardFieldbusEntryPort> entryPoints);
    }
}
