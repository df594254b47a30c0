/*
 * Connector editor whose only page is a ComConnectorPage built in the constructor; CreatePages is
 * overridden to do nothing, so Pages is set only there.
 */
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.ProjectArchive;
using Evsatro.DiagramEditor.Plugin.Configurations.Editors;
using System.Diagnostics.CodeAnalysis;

namespace Evsatro.DiagramEditor.Plugin.ModulePages.ComConnector
{
    public class ComConnectorEditor : BaseConnectorEditor
    {
        public ComConnectorEditor()
            : base()
        {
            Pages = new IEditorPage[] { new ComConnectorPage(this) };
        }

        protected override void CreatePages()
        {
        }
    }
}
