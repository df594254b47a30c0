/*
 * Implements the fieldbus factory by passing each call's arguments unchanged to the matching
 * concrete constructor, so all argument checks and defaults live in those classes.
 */
using System.Collections.Generic;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Components;

namespace TargetWizard.Fieldbuses
{
    [TypeGuid("CFB8D154-F19C-4A65-A759-42C330A6A61B")]
    public class WizardFieldbusFactory : IWizardFieldbusFactory
    {
        /// <summary>
        /// A blank display name or a null identification fails in the device base constructor, not
        /// here.
        /// </summary>
        public IWizardFieldbusSlave CreateSlave(string displayName, IDeviceIdentification identification, string? baseName = null, int? maxCount = null)
        {
            return new WizardFieldbusSlave(displayName, identification, baseName, maxCount);
        }

        public IWizardFieldbusMaster CreateMaster(
            string displayName,
            IDeviceIdentification identification,
            IEnumerable<IWizardFieldbusSlave>? slaves = null,
            string? baseName = null,
            int? maxSlavesCount = null)
        {
            // The master copies the slave sequence into a read-only list, so the caller's
            // collection can change later without effect.
            return new WizardFieldbusMaster(displayName, identification, slaves, baseName, maxSlavesCount);
        }

        public IWizardFieldbusInterface CreateInterface(string displayName, IDeviceIdentification identification, string? baseName = null)
        {
            return new WizardFieldbusInterface(displayName, identification, baseName);
        }

        public IWizardFieldbusEntryPort CreateEntryPoint(
            string displayName,
            IEnumerable<IWizardFieldbusMaster> masters,
            IEnumerable<IWizardFieldbusSlave> slaves,
            IWizardFieldbusInterface? fieldbusIterface = null)
        {
            // Null masters or slaves become empty lists inside the entry port.
            return new WizardFieldbusEntryPort(displayName, masters, slaves, fieldbusIterface);
        }

        public IWizardFieldbus CreateFieldbus(IEnumerable<IWizardFieldbusEntryPort> entryPoints)
        {
            // A null entry port sequence gives a fieldbus with no entry ports.
            return new WizardFieldbus(entryPoints);
        }
    }
}
