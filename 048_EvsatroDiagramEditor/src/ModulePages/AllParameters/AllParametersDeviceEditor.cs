/*
 * Shows the host parameters of every connector of the opened device on one page. The page is built
 * on the first Reload, while Pages is still null, and refreshed on every Reload.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Evsatro.Utilities;
using System.Collections.Generic;

namespace Evsatro.DiagramEditor.ModulePages.AllParameters
{
    [TypeGuid("{dc5bb095-508d-4f02-964a-fafde3fef72b}")]
    public class AllParametersDeviceEditor : BaseConfigurationEditor
    {
        private AllParametersPage _allParametersPage;
        #region IDeviceEditor implementors

        /// <summary>
        /// Creates the editor pages and calls Reload once upon load
        /// </summary>
        public override void Reload()
        {
            if (Pages == null)
            {
                // Read-only fetch (doModify: false), used only to gather the parameters and the
                // meta object.
                IDeviceObject deviceObject = DeviceEditorFrame.GetDeviceObject(doModify: false);

                List<IDataElement> dataElements = new List<IDataElement>();

                // Connectors are flattened in order: two connectors with 3 and 2 parameters give a
                // five-element array.
                foreach (IConnector device in deviceObject.Connectors)
                {
                    foreach (IParameter item in device.HostParameterSet)
                    {
                        dataElements.Add(item);
                    }
                }

                _allParametersPage = new AllParametersPage(
                    dataElements.ToArray(),
                    new Editor(deviceObject.MetaObject));

                Pages = new IEditorPage[] { _allParametersPage };
            }

            // Runs on every call, so the first Reload also fills the page it has just built.
            _allParametersPage.Reload();
        }

        #endregion
    }
}
