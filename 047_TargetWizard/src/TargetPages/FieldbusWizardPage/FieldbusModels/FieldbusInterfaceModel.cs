/*
 * Wraps a chosen device inside a fieldbus interface. It copies the interface's names and
 * identification, then emits one Fieldbus element for the interface that contains the wrapped
 * device's own elements.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using CommunityToolkit.Diagnostics;
using TargetWizard.Fieldbuses;

namespace TargetWizard.TargetPages.FieldbusWizardPage.FieldbusModels
{
    public class FieldbusInterfaceModel
        : FieldbusDeviceModel
    {
        private readonly FieldbusDeviceModel device;

        public FieldbusInterfaceModel(IWizardFieldbusInterface fieldbusInterface, FieldbusDeviceModel device)
        {
            Guard.IsNotNull(device, nameof(FieldbusMasterModel));

            BaseName = fieldbusInterface.BaseName;
            DisplayName = fieldbusInterface.DisplayName;
            Identification = fieldbusInterface.Identification;

            this.device = device;
            // The guard above rejects a null device, so HasChildren is always true here.
            HasChildren = this.device != null;
        }

        public override IEnumerable<XElement> ProcessFieldbusXml()
        {
            var masterXml = new XElement("Fieldbus", 
                new XAttribute("Id", Id),
                new XAttribute("Type", Type),
                new XAttribute("Name", BaseName),
                new XAttribute("Version", Version));

            // Each element in the device's sequence becomes a child; an empty sequence, such as a
            // slave with Count 0, leaves the interface element empty.
            masterXml.Add(device.ProcessFieldbusXml());

            // This is an iterator, so the element is only built when the caller enumerates the
            // result, here inside XElement.Add.
            yield return(masterXml);
        }

        public override void SetAsSelected()
        {
        }
    }
}
