/*
 * Decides whether the IO connector editor applies to a connector and creates it. Matching checks
 * the device's meta object against a single adapter made from the binding types of all seven page
 * controls together, plus a fixed module type. The created editor then tests each page separately.
 */
using AP = Evsatro.Devices.AP; // 048's own AP waits for its verifier chain; 051's hands out the same services.
using Evsatro.Devices.ModuleBindings.CPUs;
using Evsatro.DiagramEditor.ModulePages.IOsConnector;
using System;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using DeviceBinding;

namespace Evsatro.DiagramEditor.ModulePages.IOsConnector
{
    [TypeGuid("90119A7D-A37D-4537-AF8F-7F6265D72333")]
    public class IOsConnectorEditorFactory : IConnectorEditorFactory
    {
        public int GetMatch(IDeviceObject deviceObject, IConnector connector)
        {
            // deviceObject must not be null, since its MetaObject is read below.
            var dobj = deviceObject as IDeviceObject;

            // check the module ID
            if (LazyAdapter.Value.IsValidDevice(CodeObject.Stubber.ToStub(dobj.MetaObject)) && connector.ModuleType == 60005)
                return 1000;

            return -1;
        }

        /// <summary>
        /// All arguments are ignored; the returned editor finds its device through its frame when
        /// it creates its pages.
        /// </summary>
        public IConnectorEditor Create(IDeviceObject deviceObject, IConnector connector, HideParameterDelegate paramFilter)
        {
            return new IOsConnectorEditor();
        }

        /// <summary>
        /// Built on first use and reused by every later GetMatch call.
        /// </summary>
        private static readonly Lazy<IDeviceAdapter> LazyAdapter = new Lazy<IDeviceAdapter>(() =>
        {
            var bindingTypes = new[]
            {
                DigitalInputsPageControl.BindingsTypes,
                FastInputsPageControl.BindingsTypes,
                FastOutputsPageControl.BindingsTypes,
                AnalogInputsControl.BindingsTypes,
                AnalogOutputsControl.BindingsTypes,
                RtdInputsControl.BindingsTypes,
                MappingsPageControl.BindingsTypes,
            }.SelectMany(a => a).ToArray();

            return AP.Deps.DeviceAdapterFactory.Create(bindingTypes);
        });
    }
}
