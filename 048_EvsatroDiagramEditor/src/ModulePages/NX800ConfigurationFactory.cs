/*
 * Decides how strongly the NX800 configuration editor claims a device. Devices outside category
 * 48000 get -1 and those inside it get 100. A device in that category whose identification Id
 * matches an NX8000's DeviceId gets 1000. Create ignores its inputs and returns a new
 * NX800Configuration.
 */
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditor;
using Evsatro.Devices.ShapeControllers.Modules;
using _3S.ElreVia.Core.Components;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.ModulePages
{
    /// <summary>
    /// CoDeSys Editor Factory for NX800 modules
    /// </summary>
    [TypeGuid("{3c8b7f69-d6e4-44d0-8f8b-6fde3480e178}")]
    public class NX800ConfigurationFactory : IDeviceEditorFactory
    {
        #region Fields

        private const int NX8001_NX8003 = 48000;

        #endregion Fields

        #region IDeviceEditorFactory

        /// <summary>
        /// IDeviceEditorFactory
        /// </summary>
        public IDeviceEditor Create(IDeviceObject deviceObject, HideParameterDelegate paramFilter)
        {
            IDeviceEditor editor = new NX800Configuration();

            return editor;
        }

        /// <summary>
        /// IDeviceEditorFactory
        /// </summary>
        public int GetMatch(IDeviceObject deviceObject)
        {
            if (DeviceCategories.HasCategory(deviceObject.DeviceInfo.Categories, NX8001_NX8003))
            {
                // An NX8000 is built here only to read its DeviceId. The comparison is ordinal, so
                // the Ids must match exactly, including case.
                NX8000 nx8000 = new NX8000();

                if(deviceObject.DeviceIdentification.Id.Equals(nx8000.DeviceId, System.StringComparison.Ordinal))
                    return 1000;

                return 100;
            }
            return -1;
        }
        #endregion IDeviceEditorFactory
    }
}
