/*
 * Builds a connector editor with a single Ethernet connector page, created in the constructor, so
 * the CreatePages override has nothing left to add.
 */
using Evsatro.Utilities;

using _3S.ElreVia.DeviceEditor;

namespace Evsatro.DiagramEditor.ModulePages.Eth0Connector
{
    /// <summary>
    /// Editor for Ethernet connector communication
    /// </summary>
    public class Eth0ConnectorEditor : BaseConnectorEditor
    {
        #region Ctor

        public Eth0ConnectorEditor()
        {
            Pages = new IEditorPage[] { new Eth0ConnectorPage(this) };
        }

        #endregion Ctor

        #region CreatePages

        /// <summary>
        /// Pages is already filled by the constructor, so this override adds nothing.
        /// </summary>
        protected override void CreatePages()
        {

        }

        #endregion CreatePages
    }
}
