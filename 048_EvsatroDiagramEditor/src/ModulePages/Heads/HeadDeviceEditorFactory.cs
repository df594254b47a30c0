/*
 * Supplies a new HeadDeviceEditor for NX5100 and NX5101 devices and declines every other device.
 */
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.Core.Components;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.DiagramEditor.ModulePages.Heads
{
    [TypeGuid("{3aa19fd0-a874-4eb5-ac83-e85b4eb4697b}")]
    public class HeadDeviceEditorFactory : IDeviceEditorFactory
    {
        /// <summary>
        /// Create editor.
        /// </summary>
        public IDeviceEditor Create(IDeviceObject deviceObject, HideParameterDelegate paramFilter)
        {
            return new HeadDeviceEditor();
        }

        /// <summary>
        /// Gets the match.
        /// </summary>
        public int GetMatch(IDeviceObject deviceObject)
        {
            // Returns 1000 when the device identification ID equals NX5100's or NX5101's, and -1
            // for any other ID.
            if (!(deviceObject.DeviceIdentification.Id == NX5100.DeviceIdentificationId ||
                deviceObject.DeviceIdentification.Id == NX5101.DeviceIdentificationId))
            {
                return -1;
            }
            return 1000;
        }
    }
}
