using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using System.Collections.Generic;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Plugin.ModulePages.AllParameters
{
    /// <summary>
    /// Class <see cref="AllParametersDeviceEditor" />.
    /// Implements the <see cref="BaseConfigurationEditor" />
    /// </summary>
    /// <seealso cref="BaseConfigurationEditor" />
    [TypeGuid("{dc5bb095-508d-4f02-964a-fafde3fef72b}")]
    public class AllParametersDeviceEditor : BaseConfigurationEditor
    {
        #region Private Members

        /// <summary>
        /// The all parameters page
        /// </summary>
        private AllParametersPage _allParametersPage;

        #endregion Private Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AllParametersDeviceEditor"/> class.
        /// </summary>
        public AllParametersDeviceEditor()
        {
        }

        #endregion Constructors

        /// <summary>
        /// Reloads all pages.
        /// Because of multiple connectors in connector devices, we need to find all paramters for all connectors and add them to a single page
        /// </summary>
        public override void Reload()
        {
            // Pages are built only on the first Reload. Later reloads reuse the same page and only
            // refresh it, so the parameter list is fixed at that first call.
            if (Pages == null)
            {
                IDeviceObject device = DeviceEditorFrame.GetDeviceObject(false);
                List<IDataElement> dataElements = new List<IDataElement>();

                // Parameters of every connector are joined into one flat list in connector order,
                // with nothing removed as a duplicate. A device without connectors gets a page
                // with an empty list.
                foreach (IConnector connector in device.Connectors)
                {
                    foreach (IParameter parameter in connector.HostParameterSet)
                    {
                        dataElements.Add(parameter);
                    }
                }

                // The page edits through an Editor built on the device's meta object, not on a
                // single connector.
                _allParametersPage = new AllParametersPage(dataElements.ToArray(), new Editor(device.MetaObject));
                Pages = new IEditorPage[]
                {
                    _allParametersPage
                };
            }
            // This runs on every Reload, including the first, right after the page is created.
            _allParametersPage.Reload();
        }
    }
}
