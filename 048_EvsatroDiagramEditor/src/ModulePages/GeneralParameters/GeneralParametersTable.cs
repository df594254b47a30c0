/*
 * Builds and maintains a three-column tree-table model (name, value, comment) of device parameters
 * for a TreeTableView. AddNode turns a ParameterItem into a node, either under a section node
 * shared by parameters with an equal section, or at root level. It then adds one child for each
 * visible sub-element of the parameter's "Value" element. The other methods notify the view of
 * changes, removals and structure updates. Each one finds the node's index either in its parent or
 * among the root nodes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using _3S.ElreVia.Controls.Controls;
using _3S.ElreVia.DeviceObject;
using NavigatorControl;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Resources;
using Evsatro.Utilities;
using Evsatro.Utilities.Interfaces;

namespace Evsatro.DiagramEditor.ModulePages.GeneralParameters
{
    public class GeneralParametersTable : AbstractTreeTableModel
    {
        private TreeTableView _view;
        private Editor _deviceEditor;

        public GeneralParametersTable(TreeTableView view, Editor deviceEditor)
        {
            _view = view;
            _deviceEditor = deviceEditor;
            // The name column uses a plain text-box editor and passes false as the last flag,
            // where the other two columns pass true.
            UnderlyingModel.AddColumn(Strings.TreetableColumnName,
                                      HorizontalAlignment.Left,
                                      LabelTreeTableViewRenderer.NormalString,
                                      TextBoxTreeTableViewEditor.TextBox,
                                      false);
            // The value column uses the silent cell editor, so numeric text that fails validation
            // is trimmed instead of reported.
            UnderlyingModel.AddColumn(Strings.TreetableColumnValue,
                                      HorizontalAlignment.Left,
                                      GenericCellTreeTableViewRenderer.Generic,
                                      CellTreeTableViewEditor.Silent,
                                      true);
            UnderlyingModel.AddColumn(Strings.TreetableColumnComment,
                                      HorizontalAlignment.Left,
                                      LabelTreeTableViewRenderer.NormalString,
                                      TextBoxTreeTableViewEditor.TextBox,
                                      true);
        }

        public void RaiseChanged(ParameterTreeNode node)
        {
            if(node == null) throw new ArgumentNullException("node");
            // A node without a parent is looked up among the root nodes held by the sentinel, and
            // its index there is used.
            int index = (node.Parent != null) ? node.Parent.GetIndex(node) : UnderlyingModel.Sentinel.GetIndex((ITreeTableNode)node);
            RaiseChanged(new TreeTableModelEventArgs(node, index, node));
        }

        public void RemoveNode(ParameterTreeNode node)
        {
            if(node == null) throw new ArgumentNullException("node");
            // The index is read before removal, because it can no longer be found once the node
            // has left its parent.
            int index = (node.Parent != null) ? node.Parent.GetIndex(node) : UnderlyingModel.Sentinel.GetIndex((ITreeTableNode)node);
            if(node.Parent != null)
            {
                ParameterTreeNode parent = node.Parent;
                parent.RemoveChild(node);
                RaiseRemoved(new TreeTableModelEventArgs(parent, index, node));
            }
            else
            {
                // Root nodes are removed through the underlying model by position, not through
                // RaiseRemoved.
                UnderlyingModel.RemoveRootNode(index);
            }
        }

        public void Invalidate()
        {
            // Does nothing when there are no root nodes. Otherwise it raises a structure change
            // that names only the first root node.
            if(UnderlyingModel.Sentinel.ChildCount > 0)
            {
                ITreeTableNode child = UnderlyingModel.Sentinel.GetChild(0);
                int index = (child.Parent != null) ? child.Parent.GetIndex(child) : UnderlyingModel.Sentinel.GetIndex(child);
                RaiseStructureChanged(new TreeTableModelEventArgs(null, index, child));
            }
        }

        public void ClearAll()
        {
            UnderlyingModel.ClearRootNodes();
        }

        /// <summary>
        /// Returns null when the parameter is hidden. Otherwise it returns the node that was
        /// created: the root-level node when one is made, or else the node under the section.
        /// </summary>
        public ParameterTreeNode AddNode(ParameterItem item, bool showSections)
        {
            ParameterTreeNode parent = null;
            _view.BeginUpdate();

            if (!ParameterHelper.IsHidden((IDataElement)item.Parameter))
            {
                if (item.Parameter.Section != null)
                {
                    SectionNode sectionNode = null;
                    // The section lookup is a linear scan of the root nodes, comparing sections
                    // with Equals; the first match is reused.
                    if (UnderlyingModel.Sentinel.ChildCount > 0)
                    {
                        for (int i = 0; i < UnderlyingModel.Sentinel.ChildCount; i++)
                        {
                            SectionNode sectionNodeCurrent = UnderlyingModel.Sentinel.GetChild(i) as SectionNode;
                            if (sectionNodeCurrent != null && sectionNodeCurrent.Section.Equals(item.Parameter.Section))
                            {
                                sectionNode = sectionNodeCurrent;
                                break;
                            }
                        }
                    }
                    // A new section node is added to the model only when sections are shown;
                    // otherwise it is used only as the parent of the node below.
                    if (sectionNode == null)
                    {
                        sectionNode = new SectionNode(null, item.Parameter.Section);
                        if (showSections)
                        {
                            UnderlyingModel.AddRootNode(sectionNode);
                        }
                    }
                    _view.BeginUpdate();
                    parent = new TreeTableNode(item, sectionNode, this, _deviceEditor);

                    // The inserted event reports the new node under its section, at the index the
                    // section reports for it.
                    RaiseInserted(new TreeTableModelEventArgs(
                                      sectionNode,
                                      sectionNode.GetIndex(parent),
                                      parent));
                    _view.EndUpdate();
                }

                // A root-level node is created only when the parameter has no section node shown
                // in the model; otherwise the node created under the section is returned.
                if (item.Parameter.Section == null || !showSections)
                {
                    parent = new TreeTableNode(item, this, _deviceEditor);
                    UnderlyingModel.AddRootNode(parent);
                }

                // Only children of a sub-element named "Value" become child rows; hidden ones are
                // skipped one by one.
                if (item.Parameter != null && item.Parameter.SubElements.Contains("Value"))
                {
                    IDataElement de = item.Parameter.SubElements["Value"];
                    if (de.HasSubElements)
                    {
                        foreach (IDataElement subElement in de.SubElements)
                        {
                            if (!ParameterHelper.IsHidden(subElement))
                            {
                                AddNodeChild(subElement, parent, item.Parameter);
                            }
                        }
                    }
                }
            }       // is not hidden

            _view.EndUpdate();
            return parent;
        }

        /// <summary>
        /// Creates one child row for a data element and tells the view it was inserted, at the
        /// index the parent reports for it.
        /// </summary>
        public void AddNodeChild(IDataElement dataElement, ParameterTreeNode parent, IParameter parameter)
        {
            _view.BeginUpdate();
            TreeTableNode node = new TreeTableNode(this, parent, dataElement, _deviceEditor, parameter);
            RaiseInserted(new TreeTableModelEventArgs(
                              parent,
                              parent.GetIndex(node),
                              node));
            _view.EndUpdate();
        }
    }
}
