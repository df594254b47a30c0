/*
 * Holds an ordered list of tree-table nodes for chart clipboard transfers: callers append nodes
 * with AddNode, then read them back by index through GetNode while below Count. DataFormat gives
 * the fixed format name, and the list is serialized under its own key and cloned on duplication.
 */
using System;
using System.Collections;

using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.VisualElem.XYChart.TreeView;

namespace PELTELOR.ElreVia.VisualElem.XYChart
{
    [TypeGuid("{A1FFC28A-1397-4D84-B4F2-4BEE463D4CCE}")]
    [StorageVersion("3.5.12.0")]
    public class XYClipboardData : GenericObject2
    {
        private const string KEYWORD_NODES = "XYChartNodesClipData";

        [DefaultSerialization("XYChartNodes")]
        [StorageVersion("3.5.12.0")]
        [DefaultDuplication(DuplicationMethod.Clone)]
        private ArrayList _nodes = new ArrayList();

        public XYClipboardData()
        {
        }

        internal void AddNode(AbstractTreeTableNode node)
        {
            this._nodes.Add(node);
        }
        internal AbstractTreeTableNode GetNode(int index)
        {
            // An index at or past the end returns null instead of throwing; negative indexes are
            // not checked here.
            if (index >= this._nodes.Count)
                return null;
            // The "as" cast yields null for any stored item that is not a node.
            return this._nodes[index] as AbstractTreeTableNode;
        }

        internal int Count
        {
            get
            {
                return this._nodes.Count;
            }
        }
        internal static string DataFormat
        {
            get
            {
                return KEYWORD_NODES;
            }
        }

    }
}
