/*
 * Builds the page set for an IO connector editor by testing the associated device against each
 * page control's binding types. Each page is paired with a factory delegate and a device adapter.
 * The delegate runs only when the adapter accepts the device stub, so controls for unsupported
 * bindings are never constructed. Pages are added in array order.
 */
using AP = Evsatro.Devices.AP; // 048's own AP waits for its verifier chain; 051's hands out the same services.
using Evsatro.Devices.ModuleBindings.CPUs;
using Evsatro.DiagramEditor.ModulePages.IOsConnector;
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.Objects;
using DeviceBinding;

namespace Evsatro.DiagramEditor.ModulePages.IOsConnector
{
    public class IOsConnectorEditor : BaseConnectorEditor
    {
        public IOsConnectorEditor()
        {

        }

        protected override void CreatePages()
        {
            // The as cast yields null when the associated object is not an IDeviceObject, and that
            // null goes straight to ToStub.
            var deviceObject = ConnectorEditorFrame.GetAssociatedDeviceObject(false) as IDeviceObject;
            var deviceStub = CodeObject.Stubber.ToStub(deviceObject);

            foreach (var pageDef in new Tuple<Func<IEditorPage>, IDeviceAdapter>[]
                {
                    CreatePageDef(() => new DigitalInputsPage(this), DigitalInputsPageControl.BindingsTypes),
                    CreatePageDef(() => new FastInputsPage(this), FastInputsPageControl.BindingsTypes),
                    CreatePageDef(() => new FastOutputsPage(this), FastOutputsPageControl.BindingsTypes),
                    CreatePageDef(()=> new AnalogInputsPage(this), AnalogInputsControl.BindingsTypes),
                    CreatePageDef(()=> new AnalogOutputsPage(this), AnalogOutputsControl.BindingsTypes),
                    CreatePageDef(()=> new RtdInputsPage(this), RtdInputsControl.BindingsTypes),
                    CreatePageDef(() => new MappingsPage(this), MappingsPageControl.BindingsTypes)
                }
            )
            {
                var createPage = pageDef.Item1;
                if (pageDef.Item2.IsValidDevice(deviceStub))
                    AddEditorPages(createPage());
            }

            // A fresh adapter is requested from the factory for every page definition each time
            // CreatePages runs.
            Tuple<Func<IEditorPage>, IDeviceAdapter> CreatePageDef(
                Func<IEditorPage> createPage,
                IEnumerable<Type> deviceBindingTypes)
                => new Tuple<Func<IEditorPage>, IDeviceAdapter>(createPage, AP.Deps.DeviceAdapterFactory.Create(deviceBindingTypes.ToArray()));
        }
    }
}
