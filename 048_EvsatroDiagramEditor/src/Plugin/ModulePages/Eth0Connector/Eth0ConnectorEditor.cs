/*
 * Connector editor holding one Eth0ConnectorPage created in the constructor; CreatePages is empty,
 * so Pages is filled only there.
 */
using _3S.ElreVia.DeviceEditor;
using Evsatro.DiagramEditor.Plugin.Configurations.Editors;

namespace Evsatro.DiagramEditor.Plugin.ModulePages.Eth0Connector
{
    public class Eth0ConnectorEditor : BaseConnectorEditor
    {
        public Eth0ConnectorEditor()
            : base()
        {
            Pages = new IEditorPage[] { new Eth0ConnectorPage(this) };
        }

        protected override void CreatePages()
        {
        }
    }
}
