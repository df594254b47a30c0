/*
 * Adds a device from its XML element below a parent and returns the new device's reference.
 */
using _3S.ElreVia.Core.Device;
using CodeObject;
using System.Xml.Linq;

namespace TargetWizard.Services
{
    public interface IAddDevice
    {
        ObjectRef Execute(ObjectRef parentRef, XElement deviceXml);
        ObjectRef Execute(ObjectRef parentRef, XElement deviceXml, IDeviceIdentification deviceIdentification);
    }
}
