/*
 * Adds a device under a parent project object, built from a device XML element, and returns the
 * new object's reference. One overload turns the XML into match criteria through the injected
 * criteria builder and takes the name from the element's own Name attribute. The other uses an
 * identification the caller supplies and reads the name from the wizard's Target element instead.
 * Both hand the actual insertion to the injected add service. The parameterless constructor takes
 * both services from AP.Deps.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using CdsObjectsHelper.Devices;
using CdsObjectsHelper.Devices.Services;
using CodeObject;
using CommunityToolkit.Diagnostics;
using DeviceService.Services;
using Utility.Xml;

namespace TargetWizard.Services
{
    [TypeGuid("{965C9617-2B8F-431E-8183-57E789475A49}")]
    internal class AddDevice
        : IAddDevice
    {
        private readonly IAddNewDeviceToProject addNewDevice;
        private readonly ICreateMatchDeviceCriteria createCriteria;

        public AddDevice()
            : this(AP.Deps.AddNewDeviceToProject, AP.Deps.CreateMatchDeviceCriteria)
        {
        }

        public AddDevice(IAddNewDeviceToProject addNewDevice, ICreateMatchDeviceCriteria createCriteria)
        {
            Guard.IsNotNull(addNewDevice, nameof(addNewDevice));
            Guard.IsNotNull(createCriteria, nameof(createCriteria));

            this.addNewDevice = addNewDevice;
            this.createCriteria = createCriteria;
        }

        public ObjectRef Execute(ObjectRef parentRef, XElement deviceXml)
        {
            Guard.IsNotNull(parentRef, nameof(parentRef));
            Guard.IsNotNull(deviceXml, nameof(deviceXml));

            var matchDeviceCriteria = createCriteria.Execute(deviceXml);
            // The fallback passed here is null, so an element without a Name attribute gives the
            // add service a null name.
            var deviceName = XmlReader.GetAttributeString(deviceXml, "Name", null);
            return addNewDevice.Execute(parentRef, deviceName, matchDeviceCriteria);
        }

        public ObjectRef Execute(ObjectRef parentRef, XElement deviceXml, IDeviceIdentification deviceIdentification)
        {
            Guard.IsNotNull(parentRef, nameof(parentRef));
            Guard.IsNotNull(deviceXml, nameof(deviceXml));
            Guard.IsNotNull(deviceIdentification, nameof(deviceIdentification));

            // The XPath starts with "/", so it is evaluated from the root of the document that
            // holds deviceXml, not from deviceXml itself; "Device" is used when that attribute is
            // absent.
            var deviceName = XmlReader.GetAttributeStringByXPath(deviceXml, "/Wizard/Target/@Name", "Device");
            return addNewDevice.Execute(parentRef, deviceName, deviceIdentification);
        }
    }
}
