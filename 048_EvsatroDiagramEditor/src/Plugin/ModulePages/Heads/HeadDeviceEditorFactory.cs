using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.DiagramEditor.Plugin.ModulePages.Heads
{
    /// <summary>
    /// Class <see cref="HeadDeviceEditorFactory" />.
    /// Implements the <see cref="IDeviceEditorFactory" />
    /// </summary>
    /// <seealso cref="IDeviceEditorFactory" />
    [TypeGuid("{3aa19fd0-a874-4eb5-ac83-e85b4eb4697b}")]
    public class HeadDeviceEditorFactory : IDeviceEditorFactory
    {
        #region IDeviceEditorFactory Implementation

        /// <summary>
        /// When called with a device name, returns the device editor created by this factory.
        /// </summary>
        /// <param name="deviceObject">The device object.</param>
        /// <param name="paramFilter">The parameter filter.</param>
        /// <returns>The device editor or null if the factory can't create an editor for the device.</returns>
        public IDeviceEditor Create(IDeviceObject deviceObject, HideParameterDelegate paramFilter)
        {
            // Create does not check the device. Only GetMatch limits which devices get this
            // editor, and the filter is not used.
            return new HeadDeviceEditor();
        }

        /// <summary>
        /// Called with the device name to determine if this factory can create a device editor for the specified device.
        /// </summary>
        /// <param name="deviceObject">The device object.</param>
        /// <returns>1000 if the device editor is supported; otherwise -1.</returns>
        public int GetMatch(IDeviceObject deviceObject)
        {
            // Only the two head device identifications match. A new head model needs its id here
            // and its general-parameter binding in HeadParametersControl.
            if (deviceObject.DeviceIdentification.Id != NX5100.DeviceIdentificationId &&
                deviceObject.DeviceIdentification.Id != NX5101.DeviceIdentificationId)
                return -1;

            return 1000;
        }

        #endregion IDeviceEditorFactory Implementation
    }
}
