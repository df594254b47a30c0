using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.Plugin.ModulePages.AllParameters
{
    /// <summary>
    /// Class <see cref="AllParametersEditorFactory" />.
    /// Implements the <see cref="IDeviceEditorFactory" />
    /// </summary>
    /// <seealso cref="IDeviceEditorFactory" />
    [TypeGuid("{542c4d46-02a2-41bf-8025-81f9fbedeb83}")]
    public class AllParametersEditorFactory : IDeviceEditorFactory
    {
        #region Public Methods

        /// <summary>
        /// Creates the editor.
        /// </summary>
        /// <param name="deviceObject">The device object.</param>
        /// <param name="paramFilter">The parameter filter.</param>
        /// <returns>
        /// the configuration editor
        /// </returns>
        public IDeviceEditor Create(IDeviceObject deviceObject, HideParameterDelegate paramFilter)
        {
            return new AllParametersDeviceEditor();
        }

        /// <summary>
        /// Gets the match.
        /// </summary>
        /// <param name="deviceObject">The device object.</param>
        /// <returns>
        /// If this editor can be created return 1000 (some random large number), otherwise -1
        /// </returns>
        public int GetMatch(IDeviceObject deviceObject)
        {
            // The foreach casts every connector to IConnector6. A connector that does not
            // implement it throws InvalidCastException instead of being skipped.
            foreach (IConnector6 connector6 in deviceObject.Connectors)
            {
                // Only connector id 1 is consulted. Allowed pages of other connectors never enable
                // this editor.
                if (connector6.ConnectorId == 1)
                {
                    string[] allowedPages = connector6.AllowedPages;
                    foreach (string page in allowedPages)
                    {
                        // This is an exact, case-sensitive match on the page name.
                        if(page.Equals("AllParametersPage"))
                        {
                            return 1000;
                        }
                    }
                }
            }
            // No connector with id 1, or no matching allowed page, means this factory does not
            // apply.
            return -1;
        }

        #endregion Public Methods
    }
}
