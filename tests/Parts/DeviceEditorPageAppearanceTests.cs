/*
 * Checks that a subscriber to the OEM customization service's PageAppearenceEvent can hide a
 * device editor page. A device description with one allowed page, AllParametersPage, is written to
 * the Devices folder and a device of that type is added. An editor is then opened on it with the
 * default view factory while a handler hides that page. The page stays in the editor's page list,
 * but no tab is made for it. The finally block removes the handler and closes the views and the
 * project, so a failing assertion leaves no subscriber behind.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.DeviceEditor;
using OEMCustomizations;
using Xunit;

namespace Tests.Parts
{
    /// <summary>
    /// The device editor frame asks the product's OEM customization (section "DeviceEditor", key
    /// "AppearanceCallback") whether each page shows: 021's service, whose subscribers answer.
    /// </summary>
    public class DeviceEditorPageAppearanceTests
    {
        [Fact]
        public void TheDeviceEditorFrameLeavesOutThePageASubscriberOfTheOemCustomizationServiceHides()
        {
            var frame = (_3S.ElreVia.Frame.Frame)CorePlatform.Get<IEngine>().Frame;
            string folder = Path.Combine(Path.GetDirectoryName(typeof(DeviceEditorPageAppearanceTests).Assembly.Location), "Devices");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "hiddenpage.xml"), "<DeviceDescription><DeviceIdentification><Type>40</Type><Id>PG 0041</Id><Version>1.0.0.0</Version></DeviceIdentification>"
                + "<Name>hiddenpage</Name><Connector ModuleType='40' Role='Child'><AllowedPage>AllParametersPage</AllowedPage>"
                + "<Parameter ParameterId='1' Type='std:UINT'><Name>Timeout</Name><Default>100</Default></Parameter></Connector></DeviceDescription>");
            var project = CorePlatform.CreateProject();
            Guid device = ProfibusDevices.Add(project, project.Plc, 40, "PG 0041", "Params");
            var service = CorePlatform.Get<IOEMCustomizationService>();
            // The &= keeps a page hidden once any subscriber has hidden it; this handler only ever
            // turns Visible off, and only for AllParametersPage.
            EventHandler<PageAppearanceArgs> hide = (s, e) => e.Visible &= ((IEditorPageAppearance)e.Page).PageIdentifier != "AllParametersPage";
            service.PageAppearenceEvent += hide;
            try
            {
                var stub = CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, device);
                // The cast holds only when the default editor view for this device is a
                // DeviceEditorFrame.
                var view = (DeviceEditorFrame)frame.OpenEditorView(stub, frame.ViewFactoryManager.GetDefaultEditorViewFactory(stub.ObjectType, stub.EmbeddedObjectTypes), null);

                Assert.Single(view.DeviceEditor.Pages);
                // One page but no tab pages: the hidden page is left out of the tab control only.
                Assert.Empty(view.Control.Controls.OfType<TabControl>().Single().TabPages);
            }
            finally
            {
                service.PageAppearenceEvent -= hide;
                frame.CloseEditorViewsOf(project.Handle);
                ((ProjectManager)CorePlatform.Get<IEngine>().Projects).Close(project);
            }
        }
    }
}
