using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using System;

namespace Evsatro.DiagramEditor.ModulePages.AllParameters
{
    /// <summary>
    /// Factory for the all-parameters editor; the deviceObject and paramFilter arguments to Create
    /// are not used.
    /// </summary>
    [TypeGuid("{542c4d46-02a2-41bf-8025-81f9fbedeb83}")]
    public class AllParametersEditorFactory : IDeviceEditorFactory
    {
        #region IDeviceEditorFactory Members

        public IDeviceEditor Create(IDeviceObject deviceObject, HideParameterDelegate paramFilter)
        {
            return new AllParametersDeviceEditor();
        }

        /// <summary>
        /// This methode tries to match the device editor by searching the device tree the given device object belongs
        /// to.
        /// </summary>
        /// <param name="deviceObject"></param>
        /// <returns></returns>
        /// <remarks>
        /// If a device has is allowed to use this device editor it should have 
        /// added a an Connector with the pageidentifier 'AllParametersPage'
        /// </remarks>
        public int GetMatch(IDeviceObject deviceObject)
        {
            // Only connector id 1 is checked; allowed pages on other connectors do not select this
            // editor.
            foreach (IConnector6 connector in deviceObject.Connectors)
            {
                if (connector.ConnectorId == 1)
                {
                    foreach (string pageIdentifier in connector.AllowedPages)
                    {
                        if (pageIdentifier.Equals("AllParametersPage"))
                        {
                            // A match returns 1000 and no match returns -1, so this editor is
                            // chosen only when the page is allowed.
                            return 1000;
                        }
                    }
                }
            }

            return -1;
        }

        #endregion
    }
}
