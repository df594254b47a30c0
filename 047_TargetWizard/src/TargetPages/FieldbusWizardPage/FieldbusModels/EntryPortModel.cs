/*
 * Models one fieldbus entry port on the wizard page. It lists a "none" choice first, then the
 * port's masters, then its slaves, and holds the device the user picks. ProcessEntryPortXml turns
 * that pick into an EntryPort element. It returns null when nothing is picked or "none" is picked,
 * because that entry has no identification. Otherwise the device's XML is written directly under
 * the port or wrapped inside the port's fieldbus interface.
 */
using System.Collections.ObjectModel;
using System.Xml.Linq;
using CommunityToolkit.Diagnostics;
using TargetWizard.Fieldbuses;

namespace TargetWizard.TargetPages.FieldbusWizardPage.FieldbusModels
{
    public class EntryPortModel
    {
        private readonly IWizardFieldbusEntryPort entryPort;
        private FieldbusDeviceModel selectedDevice;

        public ObservableCollection<FieldbusDeviceModel> FieldbusDevices { get; } = new();

        public EntryPortModel(IWizardFieldbusEntryPort entryPort)
        {
            DisplayName = entryPort.DisplayName;
            this.entryPort = entryPort;

            // The name-only constructor leaves Identification null, so choosing this entry makes
            // ProcessEntryPortXml return null.
            FieldbusDevices.Add(new FieldbusMasterModel(Strings.Fieldbus_None));

            foreach(var master in entryPort.Masters)
            {
                FieldbusDevices.Add( new FieldbusMasterModel (master));
            }

            foreach(var slave in entryPort.Slaves)
            {
                FieldbusDevices.Add(new FieldbusSlaveModel(slave));
            }
        }

        public string DisplayName { get; set; }

        public FieldbusDeviceModel SelectedDevice
        {
            get => selectedDevice;
            set => selectedDevice = value;
        }

        public XElement ProcessEntryPortXml()
        {
            // A null result is dropped by the caller's XElement.Add, so the port leaves no element
            // in the output.
            if (selectedDevice == null || selectedDevice.Identification == null)
                return null;

            var name = entryPort.DisplayName;

            var entryPortModel = new XElement("EntryPort", new XAttribute("Name", name));
            var fieldbusInterface = entryPort.FieldbusIntrface;

            // When the port has no interface, or the selected device's Type is 0x40, the device
            // XML goes straight under EntryPort; otherwise it is nested inside the interface's
            // Fieldbus element.
            if (fieldbusInterface == null || SelectedDevice.Type == 0x40)
            {
                // A slave chosen without a count is written once; a count set on it is kept.
                if (selectedDevice is FieldbusSlaveModel { Count: 0 })
                    selectedDevice.SetAsSelected();
                entryPortModel.Add(SelectedDevice.ProcessFieldbusXml());
            }
            else
            {
                // For a slave this sets Count to 1 and overwrites any count the user set; masters
                // ignore the call.
                selectedDevice?.SetAsSelected();
                var fieldbusInterfaceModel = new FieldbusInterfaceModel(fieldbusInterface, selectedDevice);
                entryPortModel.Add(fieldbusInterfaceModel.ProcessFieldbusXml());
            }
            return entryPortModel;
        }
    }
}
