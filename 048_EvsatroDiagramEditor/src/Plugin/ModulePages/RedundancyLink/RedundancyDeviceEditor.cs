/*
 * Configuration editor for a redundancy device with a single RedundancyParametersPage for module
 * type 49168. The constructor first calls GetDeviceData with the device's project handle and
 * object guid, then builds the page; Reload forwards to the page.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Evsatro.DiagramEditor.Plugin.Configurations.Editors;
using Evsatro.Forms.ModulePages.RedundancyLink;
using Evsatro.Resources;
using Evsatro.Utilities;
using Evsatro.Utilities.Compatibility;
using Evsatro.Devices.File;

namespace Evsatro.DiagramEditor.Plugin.ModulePages.RedundancyLink
{
    [TypeGuid("{2d14d9be-6f69-4f33-8a06-da049bc4d57d}")]
    public class RedundancyDeviceEditor : BaseConfigurationEditor
    {
        public RedundancyDeviceEditor(IDeviceObject deviceObject)
        {
            GetDeviceData(deviceObject.MetaObject.ProjectHandle, deviceObject.MetaObject.ObjectGuid);
            Pages = new IEditorPage[] { new RedundancyParametersPage(deviceObject, this, 49168) };
        }

        public override void Reload()
        {
            (Pages[0] as RedundancyParametersPage).Reload();
        }
    }
}
