/*
 * Picks the CPU device editor for a fixed set of controller models. GetMatch compares the device's
 * identification id with each listed model id. A match scores 1000 and any other device scores -1.
 * Create returns a new CpuDeviceEditor and does not use the device object or the parameter filter.
 */
namespace Evsatro.DiagramEditor.ModulePages.CPU
{
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.DeviceEditor;
    using _3S.ElreVia.DeviceObject;
    using CompactPlcs = Evsatro.Devices.ShapeControllers.CompactPlcs;
    using DataloggerPlcs = Evsatro.Devices.ShapeControllers.DataloggerPlcs;
    using Modules = Evsatro.Devices.ShapeControllers.Modules;

    [TypeGuid("{c3f8f7c4-33d4-420f-b22c-e15c20593047}")]
    public class CpuDeviceEditorFactory : IDeviceEditorFactory
    {
        #region IDeviceEditorFactory Members

        /// <summary>
        /// Each call builds its own editor, so editors made by this factory share no state.
        /// </summary>
        public IDeviceEditor Create(IDeviceObject deviceObject, HideParameterDelegate paramFilter)
        {
            return new CpuDeviceEditor();
        }

        public int GetMatch(IDeviceObject deviceObject)
        {
            // Only the Id of the identification is compared, and every clause reads it again from
            // the device object. Supporting another model means adding one more equality clause to
            // this chain. Example: an XP340 device object equals
            // CompactPlcs.XP340.DeviceIdentificationId and gets 1000.
            if (deviceObject.DeviceIdentification.Id == Modules.NX3003.DeviceIdentificationId ||
                deviceObject.DeviceIdentification.Id == Modules.NX3004.DeviceIdentificationId ||
                deviceObject.DeviceIdentification.Id == Modules.NX3005.DeviceIdentificationId ||
                deviceObject.DeviceIdentification.Id == Modules.NX3008.DeviceIdentificationId ||
                deviceObject.DeviceIdentification.Id == Modules.NX3010.DeviceIdentificationId ||
                deviceObject.DeviceIdentification.Id == Modules.NX3020.DeviceIdentificationId ||
                deviceObject.DeviceIdentification.Id == Modules.NX3030.DeviceIdentificationId ||
                deviceObject.DeviceIdentification.Id == Modules.NX3035.DeviceIdentificationId ||
                deviceObject.DeviceIdentification.Id == Modules.NX3035R.DeviceIdentificationId ||
                deviceObject.DeviceIdentification.Id == Modules.NX5110.DeviceIdentificationId ||
                deviceObject.DeviceIdentification.Id == Modules.NX5110NJ.DeviceIdentificationId ||
                deviceObject.DeviceIdentification.Id == CompactPlcs.XP300.DeviceIdentificationId ||
                deviceObject.DeviceIdentification.Id == CompactPlcs.XP315.DeviceIdentificationId ||
                deviceObject.DeviceIdentification.Id == CompactPlcs.XP325.DeviceIdentificationId ||
                deviceObject.DeviceIdentification.Id == CompactPlcs.XP340.DeviceIdentificationId ||
                deviceObject.DeviceIdentification.Id == CompactPlcs.XP350.DeviceIdentificationId ||
                deviceObject.DeviceIdentification.Id == CompactPlcs.XP351.DeviceIdentificationId ||
                deviceObject.DeviceIdentification.Id == DataloggerPlcs.NL717.DeviceIdentificationId)
                return 1000;

            // Every id not listed above ends here, including other models in the same namespaces.
            return -1;
        }

        #endregion
    }
}
