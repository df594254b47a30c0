/*
 * Scores devices for the redundancy editor. It returns 1000 for a device in category 44000, or for
 * one whose identification Id equals NX3035R.DeviceIdentificationId, and -1 otherwise. Create
 * builds a RedundancyDeviceEditor for the given device.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditor;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.ModulePages.RedundancyLink
{
    /// <summary>
    /// CoDeSys Editor Factory for redundancy
    /// </summary>
    [TypeGuid("{98a44717-ac80-4fa5-bcfd-7a5ac490bbac}")]
    public class RedundancyDeviceEditorFactory : IDeviceEditorFactory
    {
        #region Fields

        private const int RedundancyModules = 44000;

        #endregion Fields

        #region IDeviceEditorFactory

        public IDeviceEditor Create(IDeviceObject deviceObject, HideParameterDelegate paramFilter)
        {
            // The editor reads deviceObject.MetaObject in its constructor, so the device object
            // must not be null here.
            return new RedundancyDeviceEditor(deviceObject);
        }

        public int GetMatch(IDeviceObject deviceObject)
        {
            // The Id comparison below is reached only for devices outside this category.
            if (DeviceCategories.HasCategory(deviceObject.DeviceInfo.Categories, RedundancyModules))
            {
                return 1000;
            }

            // for the NX3035R redundancy module the Id is hardcoded
            if (deviceObject.DeviceIdentification.Id == NX3035R.DeviceIdentificationId)
            {
                return 1000;
            }

            return -1;
        }

        #endregion IDeviceEditorFactory
    }
}
