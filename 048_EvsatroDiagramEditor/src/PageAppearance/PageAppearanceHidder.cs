/*
 * Decides whether connector-editor pages are shown, in reply to the OEM customization service's
 * page appearance event. The handler acts only when there is a primary project and the sender is a
 * meta-object stub with a PLC device and a device identification, and only for a connector editor
 * with page appearance data. Ethernet adapters hide three listed pages, and EthernetIP or Profinet
 * devices hide the logger page.
 */
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceEditor;
using CodeObject;
using OEMCustomizations;
using Evsatro.Devices;
using Evsatro.DiagramEditor.Specials.DeviceParameters;

namespace Evsatro.DiagramEditor.PageAppearance
{
    [TypeGuid("{537ac1c2-3b17-4671-95ce-6072f57fab24}")]
    [SystemInterface("Evsatro.DiagramEditor.PageAppearance.PageAppearanceHidder")]
    public class PageAppearanceHidder : ISystemInstanceRequiresInitialization
    {
        /// <summary>
        /// Compared case-insensitively against the page identifier.
        /// </summary>
        private const string LoggerEditorName = "LoggerPage";

        public void OnAllSystemInstancesAvailable()
        {
            AP.Deps.OEMCustomizationService.PageAppearenceEvent += OnPageAppearenceEvent;
        }

        private readonly List<string> ethernetEditorNameToHide = new List<string>
        {
            "EthernetSystemConfigPage",
            "LoggerPage",
            "EthernetPage"
        };

        /// <summary>
        /// When neither rule applies, e.Visible is left as the service set it.
        /// </summary>
        private void OnPageAppearenceEvent(object sender, PageAppearanceArgs e)
        {
            var primaryProject = AP.PrimaryProject;
            if (primaryProject == null
                || !(sender is IMetaObjectStub metaObject)
                || !metaObject.HasNextoPlcDevice()
                || !((metaObject.GetDeviceIdentification()) is IDeviceIdentification deviceIdentification))
            {
                return;
            }

            if (!(e.Editor is IConnectorEditor)
                || !(e.Page is IEditorPageAppearance pageAppearance))
            {
                return;
            }

            if (UpdateEthernetParameters.IsEthernetAdapter(metaObject))
            {
                // Page identifiers match ignoring case, e.g. "ethernetpage" hides "EthernetPage";
                // any page not in the list is set visible.
                e.Visible = !ethernetEditorNameToHide
                    .Where(s => pageAppearance.PageIdentifier.Equals(s, System.StringComparison.OrdinalIgnoreCase))
                    .Any();
            }

            // Runs after the adapter rule and overwrites its result: for these devices only the
            // logger page is hidden, and a page the first rule hid becomes visible again.
            if (deviceIdentification.IsEthernetIP()
                || deviceIdentification.IsProfinet())
            {
                e.Visible = !pageAppearance.PageIdentifier.Equals(LoggerEditorName, System.StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
