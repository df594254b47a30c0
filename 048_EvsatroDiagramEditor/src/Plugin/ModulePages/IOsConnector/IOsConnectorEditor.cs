using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CodeBase.Extensions;
using Evsatro.Forms.ModulePages.IOsConnector;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.ModulePages.IOsConnector
{
    /// <summary>
    /// Class <see cref="IOsConnectorEditor"/>.
    /// Implements the <see cref="BaseConnectorEditor" />
    /// </summary>
    /// <seealso cref="BaseConnectorEditor" />
    public class IOsConnectorEditor : BaseConnectorEditor
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IOsConnectorEditor"/> class.
        /// </summary>
        public IOsConnectorEditor()
        {
        }

        #endregion Constructors

        /// <summary>
        /// Creates the pages.
        /// When overridden in a derived class, creates all pages of the CPU that are applicable for the current configuration.
        /// </summary>
        protected override void CreatePages()
        {
            // The device's meta object is reduced to a stub once, so every page below is checked
            // against the same device.
            var metaObjectStub = ((IObject)ConnectorEditorFrame
                .GetAssociatedDeviceObject(false)).MetaObject.ToMetaObjectStub();

            // Each entry pairs a page factory with a parameter id and the binding types of its
            // page control. Pages are added in this order. The factories are lambdas, so a page
            // and its control are only built when both checks below pass.
            var simpleTuples = new[]
                {
                    CreatePageDef(() => new DigitalInputsPage(this), 2147483648L, DigitalInputsPageControl.BindingsTypes),
                    CreatePageDef(() => new FastInputsPage(this), 2147484160L, FastInputsPageControl.BindingsTypes),
                    CreatePageDef(() => new FastOutputsPage(this), 2147484416L, FastOutputsPageControl.BindingsTypes),
                    CreatePageDef(() => new AnalogInputsPage(this), 2147484672L, AnalogInputsControl.BindingsTypes),
                    CreatePageDef(() => new AnalogOutputsPage(this), 2147484928L, AnalogOutputsControl.BindingsTypes),
                    CreatePageDef(() => new RtdInputsPage(this), 2147485184L, RtdInputsControl.BindingsTypes),
                    CreatePageDef(() => new MappingsPage(this), 2147485440L, MappingsPageControl.BindingsTypes)
                };

            // Each adapter built here holds the binding types of one page only. The factory's
            // adapter combines all seven.
            Tuple<Func<IEditorPage>, long, CodeBase.DeviceBinding.DeviceAdapter> CreatePageDef(
                Func<IEditorPage> createPage,
                long parameterId,
                IEnumerable<Type> deviceBindingTypes)
            {
                return new Tuple<Func<IEditorPage>, long, CodeBase.DeviceBinding.DeviceAdapter>(
                    createPage,
                    parameterId,
                    new CodeBase.DeviceBinding.DeviceAdapter(deviceBindingTypes.ToArray()));
            }

            // Host parameter set of the connector this editor is open on. A page is offered only
            // when its parameter id is present in it.
            var deviceParameterSet = ConnectorEditorFrame.GetConnector(ConnectorId, false).HostParameterSet;
            foreach (var tuple in simpleTuples)
            {
                Func<IEditorPage> createPage = tuple.Item1;
                long parameterId = tuple.Item2;
                // Both conditions must hold: the device must match the page's own bindings, and
                // the connector must carry the page's parameter. A device with none of the
                // parameter ids gets no pages at all.
                if (tuple.Item3.IsValidDevice(metaObjectStub) && deviceParameterSet.Contains(parameterId))
                {
                    AddEditorPages(createPage());
                }
            }
        }
    }

    /// <summary>
    /// Class <see cref="IOsConnectorEditorFactory"/>.
    /// Implements the <see cref="_3S.CoDeSys.DeviceEditor.IConnectorEditorFactory" />
    /// </summary>
    /// <seealso cref="_3S.CoDeSys.DeviceEditor.IConnectorEditorFactory" />
    [TypeGuidAttribute("90119A7D-A37D-4537-AF8F-7F6265D72333")]
    public class IOsConnectorEditorFactory : IConnectorEditorFactory
    {
        #region Private Members

        /// <summary>
        /// Built once, on the first GetMatch, and shared by all factory instances. It joins the
        /// binding types of all seven pages, so a device that matches any one page qualifies, even
        /// if CreatePages later adds no page for it.
        /// </summary>
        private static readonly Lazy<CodeBase.DeviceBinding.DeviceAdapter> LazyAdapter = new Lazy<CodeBase.DeviceBinding.DeviceAdapter>(
            () => new CodeBase.DeviceBinding.DeviceAdapter(new[]
                {
                    DigitalInputsPageControl.BindingsTypes,
                    FastInputsPageControl.BindingsTypes,
                    FastOutputsPageControl.BindingsTypes,
                    AnalogInputsControl.BindingsTypes,
                    AnalogOutputsControl.BindingsTypes,
                    RtdInputsControl.BindingsTypes,
                    MappingsPageControl.BindingsTypes
                }.SelectMany(a => a).ToArray()));

        #endregion Private Members

        #region IConnectorEditorFactory Implementation

        /// <summary>
        /// Creates the editor for a connector of a device.
        /// </summary>
        /// <param name="deviceObject">The device object that contains the connector.</param>
        /// <param name="connector">The connector to create the editor for.</param>
        /// <param name="paramFilter">The param filter is not used here.</param>
        /// <returns>
        /// The connector editor. <br/>
        /// The document workspace framework will call  <see cref="P:_3S.CoDeSys.DeviceEditor.IConnectorEditor.EditorPages" /> to retrieve
        /// all pages that belong to the connector configuration.
        /// As an alternative, the decesc editor calls <see cref="M:_3S.CoDeSys.DeviceEditor.IConnectorEditor.SetParentWindow(_3S.CoDeSys.Core.Views.IEditorViewWindow)" />
        /// with its own implementation of <see cref="T:_3S.CoDeSys.Core.Views.IEditorViewWindow" />. <br/>
        /// Note: This method will not be called for the device itself (configuration editor). See
        /// <see cref="T:_3S.CoDeSys.DeviceEditor.IDeviceEditor" /> for additional details how to create an editor for the configuration
        /// editor.
        /// </returns>
        public IConnectorEditor Create(IDeviceObject deviceObject, IConnector connector, HideParameterDelegate paramFilter)
        {
            // The device, connector and filter are not passed on. The editor reads its device and
            // connector from its frame when it builds its pages.
            return new IOsConnectorEditor();
        }

        /// <summary>
        /// Determines how good a connector editor factory matches a device and a connector.
        /// The device document workspace assembles a list of connector editor factories and calls
        /// <see cref="M:_3S.CoDeSys.DeviceEditor.IConnectorEditorFactory.GetMatch(_3S.CoDeSys.DeviceObject.IDeviceObject,_3S.CoDeSys.DeviceObject.IConnector)" /> for each connector
        /// on each factory. For each connector editor the factory returning the highest number wins.
        /// </summary>
        /// <param name="deviceObject">The device object.</param>
        /// <param name="connector">The connector.</param>
        /// <returns>
        /// Zero or negative when the factory doesn't support the editor for the specific device or connector.
        /// Any number larger than 100 if the factory supports it.
        /// </returns>
        public int GetMatch(IDeviceObject deviceObject, IConnector connector)
        {
            // Both the device bindings and the connector's module type must match. Every other
            // connector of the same device gets -1 here.
            if (LazyAdapter.Value.IsValidDevice(deviceObject.MetaObject) && connector.ModuleType == 60005)
            {
                // Any value above 100 marks support. The highest value among the factories wins
                // the connector.
                return 1000;
            }

            return -1;
        }

        #endregion IConnectorEditorFactory Implementation
    }
}
