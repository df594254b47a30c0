/*
 * Supplies a connector editor whose only page is an EthConnectorPage built on the editor's
 * ConnectorEditorFrame.
 */
using System.Collections.Generic;
using CodeBaseUI.DeviceEditor;

namespace Evsatro.DiagramEditor.Components.Ethernet.ModulePages
{
    public class EthConnectorEditor : AbstractConnectorEditor
    {
        protected override IEnumerable<ICodeBaseEditorPage> CreateEditorPages()
        {
            yield return new EthConnectorPage(ConnectorEditorFrame);
        }
    }
}
