/*
 * Configuration editor for redundancy. It loads device data for the object's project handle and
 * guid, then shows one RedundancyParametersPage bound to module type 49168. Reload casts Pages[0]
 * back to that page and forwards the call.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditor;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.ModulePages.RedundancyLink
{
    /// <summary>
    /// CoDeSys Editor for redundancy
    /// </summary>
    [TypeGuid("{2d14d9be-6f69-4f33-8a06-da049bc4d57d}")]
    public class RedundancyDeviceEditor : BaseConfigurationEditor
    {
        #region Fields

        private const int ModuleRedundancyEthernet = 49168;

        #endregion Fields

        #region Ctor

        public RedundancyDeviceEditor(IDeviceObject deviceObject)
        {
            GetDeviceData(deviceObject.MetaObject.ProjectHandle, deviceObject.MetaObject.ObjectGuid);

            // Create the redundancy parameters view
            Pages = new IEditorPage[] { new RedundancyParametersPage(deviceObject, this, ModuleRedundancyEthernet) };
        }

        #endregion Ctor

        #region BaseModbusEditor

        public override void Reload()
        {
            // The as cast yields null if Pages[0] is ever another page type, and page.Reload would
            // then throw, so the page order from the constructor must be kept.
            var page = this.Pages[0] as RedundancyParametersPage;
            page.Reload();
        }

        #endregion BaseModbusEditor
    }
}
