/*
 * Adds the fieldbus devices described in the wizard XML to the project. Each Fieldbus element
 * under a Fieldbuses/EntryPort goes beneath the PLC device, and nested Fieldbus elements go
 * beneath the device created for their parent element.
 */
using CodeObject;
using CdsObjectsHelper.Objects;
using CommunityToolkit.Diagnostics;
using System.Xml.XPath;
using TargetWizard.Services;
using System.Xml.Linq;
using System.Collections.Generic;

namespace TargetWizard.Handlers
{
    internal class AddFieldbuses : ITargetWizardHandler
    {
        private readonly IFinder finder;
        private readonly IAddDevice addDevice;
        private readonly ITargetWizardXmlProvider xmlProvider;

        public AddFieldbuses(IFinder finder, IAddDevice addDevice, ITargetWizardXmlProvider xmlProvider)
        {
            Guard.IsNotNull(finder);
            Guard.IsNotNull(addDevice);
            Guard.IsNotNull(xmlProvider);

            this.finder = finder;
            this.addDevice = addDevice;
            this.xmlProvider = xmlProvider;
        }

        public void Execute()
        {
            var entryPorts = xmlProvider.WizardXml.XPathSelectElements("Fieldbuses/EntryPort");
            var plcRef = this.finder.PlcDeviceRef;

            foreach (var entryPort in entryPorts)
            {
                // Only the direct Fieldbus children of an entry port are selected; deeper levels
                // come from the recursion.
                AddFieldbusesRecursively(plcRef, entryPort.XPathSelectElements("Fieldbus"));
            }
        }

        private void AddFieldbusesRecursively(ObjectRef parentRef, IEnumerable<XElement> fieldbusElements)
        {
            foreach (var fieldbusElement in fieldbusElements)
            {
                var ref2 = this.addDevice.Execute(parentRef, fieldbusElement);
                // The new device's reference becomes the parent for its nested elements, depth
                // first: for EntryPort > Fieldbus A > Fieldbus B, A is added under the PLC, then B
                // under A.
                this.AddFieldbusesRecursively(ref2, fieldbusElement.XPathSelectElements("Fieldbus"));
            }
        }
    }
}
