using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.NavigatorControl;
using Evsatro.Devices.Configurations.Devices.DevicesBase.Modules.ScuRedundancy;
using Evsatro.Utilities;

namespace Evsatro.Devices.ProjectUpdate
{
    /// <summary>
    /// EventArgs for AddSpecialVariables Event.
    /// </summary>
    [_3S.ElreVia.Core.Components.TypeGuid("C779F702-55F3-49A7-98A2-9107CEB78851")]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
    public class SpecialVariablesEventArgs : EventArgs
    {
        /// <summary>
        /// Project needs to be updated with redundancy information.
        /// </summary>
        private IProject _project;

        /// <summary>
        /// If the configuration belongs to a CPU redundancy.
        /// </summary>
        private bool _isCpuRedundancy;

        /// <summary>
        /// Initializes a new instance of the <see cref="SpecialVariablesEventArgs"/> class.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="isCpuRedundancy">Determines if the event is triggered by CPU Redundancy.</param>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
        public SpecialVariablesEventArgs(IProject project, bool isCpuRedundancy)
        {
            this._project = project;
            this._isCpuRedundancy = isCpuRedundancy;
        }

        /// <summary>
        /// Gets project is being updated for redundancy.
        /// </summary>
        public IProject Project
        {
            get { return this._project; }
        }

        /// <summary>
        /// Gets a value indicating whether if the Event is triggered by CPU redundancy Device.
        /// The same event is triggered by Scu and CPU Redundancy Devices.
        /// </summary>
        public bool IsCpuRedundancy
        {
            get { return this._isCpuRedundancy; }
        }
    }

    /// <summary>
    /// Updates redundancy configuration tool.
    /// </summary>
    public static class UpdateRedundancyConfiguration
    {
        /// <summary>
        /// Gets or sets the selected application representation.
        /// </summary>
        /// <value><see cref="ISVNode"/> representation for the active application.</value>
        public static ISVNode Application
        {
            get;
            set;
        }

        /// <summary>
        /// Path selected by the ui user.
        /// </summary>
        private static string selectedPath;

        /// <summary>
        /// Select the configuration of the selected redundancy to export.
        /// </summary>
        /// <param name="imoRed">Redundancy selected by the user.</param>
        /// <returns>False, with nothing exported, when no navigator shows the object's node.</returns>
        public static bool ExportRedundancyConfiguration(IMetaObject imoRed)
        {
            IProject project = SystemInstances.Engine.Projects.PrimaryProject;
            // Application is cleared on every export and stays null if no navigator view shows a
            // node for the project's active application.
            Application = null;

            // The export path takes an array, so the single redundancy node goes into one slot; it
            // stays null if no navigator shows the object.
            ISVNode[] node = new ISVNode[1];

            foreach (IView t in SystemInstances.Engine.Frame.GetViews())
            {
                INavigatorControl nav = t as INavigatorControl;
                if (nav != null)
                {
                    foreach (ISVNode svNode in nav.AllSVNodes)
                    {
                        // The checks are exclusive, so a node that matches the active application
                        // is never also taken as the redundancy node.
                        if (svNode.ObjectGuid == project.ActiveApplication)
                        {
                            Application = svNode;
                        }
                        else if (svNode.ObjectGuid == imoRed.ObjectGuid)
                        {
                            node[0] = svNode;
                        }

                        // This break only leaves the current navigator; later views are still
                        // scanned and can replace either match.
                        if (Application != null && node[0] != null)
                        {
                            break;
                        }
                    }
                }
            }

            if (node[0] == null)
            {
                selectedPath = null;
                return false;
            }

            // Starts from the active profile, which is replaced by the primary project's own
            // profile when the object manager supports IObjectManager7.
            Profile profile = ComponentManager.Singleton.ActiveProfile;
            string profileName = ComponentManager.Singleton.ActiveProfileName;
            if (SystemInstances.ObjectMgr as IObjectManager7 != null && SystemInstances.Engine.Projects.PrimaryProject != null)
            {
                ((IObjectManager7)SystemInstances.ObjectMgr).GetProfile(SystemInstances.Engine.Projects.PrimaryProject.Handle, ref profile, ref profileName);
            }

            // GetTempFileName creates an empty file and returns its path; the export overwrites
            // it, and the import reads the same path later.
            selectedPath = Path.GetTempFileName();
            IArchiveReporter archiveReporter = new ArchiveReporter();
            PerformExport(node, selectedPath, profile, profileName, archiveReporter);
            return true;
        }

        /// <summary>
        /// Import the configuration to the primary project.
        /// </summary>
        public static void ImportRedundancyConfiguration()
        {
            // Must run after ExportRedundancyConfiguration, because selectedPath is only ever set
            // there.
            ImportRedunancyObject importObj = new ImportRedunancyObject();
            IEnumerable<string> files = new List<string> { selectedPath };
            importObj.Import(SystemInstances.Engine.Projects.PrimaryProject.Handle, files, null, null);
        }

        /// <summary>
        /// Perform the native export to the given file.
        /// </summary>
        /// <param name="nodes">Nodes to be exported.</param>
        /// <param name="destination">Path to file to be exported.</param>
        /// <param name="profile">Original profile used to export configuration.</param>
        /// <param name="profileName">Original profile name used to export configuration.</param>
        /// <param name="archiveReporter">Collector object for messages.</param>
        internal static void PerformExport(ISVNode[] nodes, string destination, Profile profile, string profileName, IArchiveReporter archiveReporter)
        {
            // No nodes, or a missing node, means no file content is written and no progress
            // operation is started.
            if (nodes == null || nodes.Length == 0 || Array.IndexOf(nodes, null) >= 0)
            {
                return;
            }

            // Perform the export
            IProgressCallback progressCallback = SystemInstances.Engine.StartLengthyOperation();
            progressCallback.Abortable = true;
            // Finish runs in finally so the lengthy operation ends even when the export throws,
            // including when the user cancels through ProgressReporter.
            try
            {
                ExportToFile(nodes, destination, profile, profileName, progressCallback, archiveReporter);
            }
            finally
            {
                if (progressCallback != null)
                {
                    progressCallback.Finish();
                }
            }
        }

        /// <summary>
        /// Copies only when the reader is positioned on a node. An attribute is copied as its value
        /// alone, an element with its whole subtree, and any other node is skipped with one Read so
        /// the caller still moves forward.
        /// </summary>
        internal static void DumpInnerXml(XmlTextWriter writer, XmlReader source)
        {
            if (source.ReadState == ReadState.Interactive)
            {
                if (source.NodeType == XmlNodeType.Attribute || source.NodeType == XmlNodeType.Element)
                {
                    SetNamespacesFlag(writer, source);
                    if (source.NodeType == XmlNodeType.Attribute)
                    {
                        writer.QuoteChar = source.QuoteChar;
                        WriteAttributeValue(writer, source);
                    }
                    if (source.NodeType == XmlNodeType.Element)
                    {
                        WriteNode(writer, source, false);
                    }
                }
                else
                {
                    source.Read();
                }
            }
        }

        /// <summary>
        /// Exports the selected nodes to the destination file.
        /// </summary>
        /// <param name="nodes">Nodes to export.</param>
        /// <param name="file">Path to export.</param>
        /// <param name="profile">Original profile used to export configuration.</param>
        /// <param name="profileName">Original profile name used to export configuration.</param>
        /// <param name="callback">CoDeySys progress callback.</param>
        /// <param name="archiveReporter">Report messages collector.</param>
        private static void ExportToFile(ISVNode[] nodes, string file, Profile profile, string profileName, IProgressCallback callback, IArchiveReporter archiveReporter)
        {
            // Keyed by ObjectGuid, so a node passed twice is counted once as selected.
            Hashtable selectedNodes = new Hashtable();
            Hashtable parentNodes = new Hashtable();

            foreach (ISVNode node in nodes)
            {
                selectedNodes[node.ObjectGuid] = node;
            }

            // For each node, finds its topmost selected ancestor and collects the unselected nodes
            // in between. This keeps the exported tree without gaps between selected levels.
            foreach (ISVNode node in nodes)
            {
                ISVNode ancestor = node;
                if (ancestor.Parent != null)
                {
                    ISVNode firstSelectedAncestor = null;
                    while (ancestor.Parent != null)
                    {
                        ancestor = ancestor.Parent;
                        // No break here: the walk goes to the root, so the last match is the
                        // highest selected ancestor.
                        if (selectedNodes.ContainsKey(ancestor.ObjectGuid))
                        {
                            firstSelectedAncestor = ancestor;
                        }
                    }

                    if (firstSelectedAncestor != null)
                    {
                        ancestor = node;
                        while (ancestor.Parent != firstSelectedAncestor)
                        {
                            ancestor = ancestor.Parent;
                            if (!selectedNodes.ContainsKey(ancestor.ObjectGuid))
                            {
                                parentNodes[ancestor.ObjectGuid] = ancestor;
                            }
                        }
                    }
                }
            }

            foreach (ISVNode node in parentNodes.Values)
            {
                SystemInstances.ObjectMgr.GetMetaObjectStub(node.ProjectHandle, node.ObjectGuid);
            }

            // Selected nodes come first, then the intermediate parents, in Hashtable order.
            ArrayList sortedNodes = new ArrayList();
            sortedNodes.AddRange(nodes);
            sortedNodes.AddRange(parentNodes.Values);
            ISVNode[] allNodes = new ISVNode[sortedNodes.Count];
            sortedNodes.CopyTo(allNodes);

            DoExport(allNodes, file, profile, profileName, callback, archiveReporter);
        }

        /// <summary>
        /// Performs the native CoDeSys export.
        /// </summary>
        /// <param name="nodes">Nodes to export.</param>
        /// <param name="fileName">Path to export.</param>
        /// <param name="profile">Original profile used to export configuration.</param>
        /// <param name="profileName">Original profile name used to export configuration.</param>
        /// <param name="callback">CoDeySys progress callback.</param>
        /// <param name="archiveReporter">Report messages collector.</param>
        private static void DoExport(ISVNode[] nodes, string fileName, Profile profile, string profileName, IProgressCallback callback, IArchiveReporter archiveReporter)
        {
            if (nodes.Length == 0)
            {
                return;
            }

            ArrayList nodeList = new ArrayList(nodes);
            Hashtable structuredViews = new Hashtable();

            // Groups the nodes by their structured view. RemoveAt followed by i-- keeps the index
            // on the element that slid into the freed position.
            while (nodeList.Count > 0)
            {
                IStructuredView sv = ((ISVNode)nodeList[0]).StructuredView;
                ArrayList svNodes = new ArrayList();
                for (int i = 0; i < nodeList.Count; i++)
                {
                    if (((ISVNode)nodeList[i]).StructuredView == sv)
                    {
                        svNodes.Add(nodeList[i]);
                        nodeList.RemoveAt(i);
                        i--;
                    }
                }

                // A group whose view is not IStructuredView2 is dropped and does not appear in the
                // file.
                if (sv is IStructuredView2)
                {
                    ISVNode[] currentSvNodes = new ISVNode[svNodes.Count];
                    svNodes.CopyTo(currentSvNodes);
                    structuredViews[sv.StructuredViewGuid] = currentSvNodes;
                }
            }

            // The file is a hand-written UTF-8 wrapper: one ExportFile root with one
            // StructuredView element per view. The archive writer appends each view's content
            // straight into the same stream between these tags.
            using (Stream dest = File.Create(fileName))
            {
                ProgressReporter progressReporter = new ProgressReporter(callback, fileName);

                byte[] header = System.Text.Encoding.UTF8.GetBytes("<ExportFile>" + Environment.NewLine);
                dest.Write(header, 0, header.Length);
                // Hashtable key order is not defined, so the order of StructuredView elements in
                // the file is not fixed.
                foreach (Guid key in structuredViews.Keys)
                {
                    ISVNode[] currentSvNodes = (ISVNode[])structuredViews[key];
                    IStructuredView2 sv2 = currentSvNodes[0].StructuredView as IStructuredView2;
                    if (sv2 != null)
                    {
                        // The "B" format writes the Guid in braces with hyphens, for example
                        // {c779f702-55f3-49a7-98a2-9107ceb78851}.
                        header = System.Text.Encoding.UTF8.GetBytes(string.Format(System.Globalization.CultureInfo.InvariantCulture, "  <StructuredView Guid=\"{0}\">" + Environment.NewLine, key.ToString("B")));
                        dest.Write(header, 0, header.Length);

                        IStructuredView4 sv4 = sv2 as IStructuredView4;
                        if (sv4 != null)
                        {
                            sv4.CopyToStream(currentSvNodes, dest, CodesysGuids.GUID_COMPACTXMLARCHIVEWRITER, profile, profileName, false, progressReporter.HandleProgress, archiveReporter);
                        }
                        else
                        {
                            // Fallback for sturctured views "levels" that are older than 4.
                            sv2.CopyToStream(currentSvNodes, dest, CodesysGuids.GUID_COMPACTXMLARCHIVEWRITER, false, progressReporter.HandleProgress);
                        }

                        header = System.Text.Encoding.UTF8.GetBytes("  </StructuredView>" + Environment.NewLine);
                        dest.Write(header, 0, header.Length);
                    }
                }

                header = System.Text.Encoding.UTF8.GetBytes("</ExportFile>" + Environment.NewLine);
                dest.Write(header, 0, header.Length);
            }
        }

        /// <summary>
        /// CoDeSys need a callback delegate to retrieve item of the configuration.
        /// </summary>
        /// <param name="control">Element indentifier.</param>
        /// <param name="mos">Object configuration.</param>
        /// <param name="data">Data specified during the call of method <c>Filter</c>.</param>
        /// <returns>True if the object represent a consider object.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Rule not apply.")]
        private static bool MyCallback(INavigatorControl control, IMetaObjectStub mos, object data)
        {
            // data must be an OldCallbackData, or the cast throws. The wrapped filter is asked
            // first, and its rejection wins.
            OldCallbackData ocd = (OldCallbackData)data;
            if (!ocd.Callback(control, mos, ocd.CallbackData))
            {
                return false;
            }

            // Do not export transient objects (e.g. online-visualizations)
            if (typeof(ITransientObject).IsAssignableFrom(mos.ObjectType))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies the reader's namespace mode to the writer so it accepts the same prefixed names.
        /// Readers of other types leave the writer's setting unchanged.
        /// </summary>
        private static void SetNamespacesFlag(XmlTextWriter writer, XmlReader source)
        {
            XmlTextReader textReader = source as XmlTextReader;
            if (textReader != null)
            {
                writer.Namespaces = textReader.Namespaces;
                return;
            }

            XmlValidatingReader validatingReader = source as XmlValidatingReader;
            if (validatingReader != null)
            {
                writer.Namespaces = validatingReader.Namespaces;
            }
        }

        private static void WriteAttributeValue(XmlTextWriter writer, XmlReader source)
        {
            string text = source.Name;
            // ReadAttributeValue steps through the value's pieces. Entity references are written
            // back as references rather than expanded text.
            while (source.ReadAttributeValue())
            {
                if (source.NodeType == XmlNodeType.EntityReference)
                {
                    writer.WriteEntityRef(source.Name);
                }
                else
                {
                    writer.WriteString(source.Value);
                }
            }

            // ReadAttributeValue leaves the reader inside the value, so it is moved back onto the
            // attribute node.
            source.MoveToAttribute(text);
        }

        private static void WriteNode(XmlTextWriter writer, XmlReader source, bool defAttr)
        {
            // Depth -1 for a reader that has not started means the whole document is copied.
            // Otherwise copying stops once the depth returns to the start element's level.
            int num = (source.NodeType == XmlNodeType.None) ? (-1) : source.Depth;
            while (source.Read() && num < source.Depth)
            {
                switch (source.NodeType)
                {
                    case XmlNodeType.Element:
                        writer.WriteStartElement(source.Prefix, source.LocalName, source.NamespaceURI);
                        writer.QuoteChar = source.QuoteChar;
                        writer.WriteAttributes(source, defAttr);
                        // An empty element produces no EndElement node, so it is closed here.
                        if (source.IsEmptyElement)
                        {
                            writer.WriteEndElement();
                        }

                        break;
                    case XmlNodeType.Text:
                        writer.WriteString(source.Value);
                        break;
                    case XmlNodeType.CDATA:
                        writer.WriteCData(source.Value);
                        break;
                    case XmlNodeType.EntityReference:
                        writer.WriteEntityRef(source.Name);
                        break;
                    case XmlNodeType.ProcessingInstruction:
                    case XmlNodeType.XmlDeclaration:
                        writer.WriteProcessingInstruction(source.Name, source.Value);
                        break;
                    case XmlNodeType.Comment:
                        writer.WriteComment(source.Value);
                        break;
                    case XmlNodeType.DocumentType:
                        writer.WriteDocType(source.Name, source.GetAttribute("PUBLIC"), source.GetAttribute("SYSTEM"), source.Value);
                        break;
                    case XmlNodeType.Whitespace:
                    case XmlNodeType.SignificantWhitespace:
                        writer.WriteWhitespace(source.Value);
                        break;
                    case XmlNodeType.EndElement:
                        // The full form always writes an explicit end tag, even for an element
                        // without content.
                        writer.WriteFullEndElement();
                        break;
                }
            }

            // Consumes the start element's own end tag so the reader ends up past the copied
            // subtree.
            if (num == source.Depth && source.NodeType == XmlNodeType.EndElement)
            {
                source.Read();
            }
        }

        /// <summary>
        /// Collector of err and messages.
        /// </summary>
        internal class ArchiveReporter : IArchiveReporter
        {
            /// <summary>
            /// Report an error message during the native export.
            /// </summary>
            /// <param name="message">The message.</param>
            public void Cancel(string message)
            {
            }

            /// <summary>
            /// Report an warning message during the native export.
            /// </summary>
            /// <param name="message">Warning message.</param>
            public void Warn(string message)
            {
            }
        }

        /// <summary>
        /// Auxiliary class for native export that tracks progress and check for abort callbacks.
        /// </summary>
        internal class ProgressReporter
        {
            /// <summary>
            /// The codesys progress object.
            /// </summary>
            private IProgressCallback callback;

            /// <summary>
            /// The name of the destionst file.
            /// </summary>
            private string fileName;

            /// <summary>
            /// Initializes a new instance of the <see cref="ProgressReporter"/> class.
            /// </summary>
            /// <param name="callback">CoDeSys progress callback.</param>
            /// <param name="fileName">Name of the destionat file.</param>
            public ProgressReporter(IProgressCallback callback, string fileName)
            {
                this.callback = callback;
                this.fileName = fileName;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="ProgressReporter"/> class.
            /// </summary>
            /// <param name="fileName">Name of the destionat file.</param>
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Rule not apply.")]
            public ProgressReporter(string fileName)
            {
                this.fileName = fileName;
            }

            /// <summary>
            /// Callback tu export objects and keep track of the progress.
            /// </summary>
            /// <param name="sender">The sender of the message.</param>
            /// <param name="e">Information for the export.</param>
            public void HandleProgress(object sender, StructuredViewCopyNodeEventArgs e)
            {
                // Needs the constructor that takes a callback; the fileName-only one leaves
                // callback unset. The exception stops CopyToStream, and PerformExport still calls
                // Finish.
                this.callback.TaskProgress(e.SVNode.Name);
                if (this.callback.Aborting)
                {
                    throw new CancelledByUserException();
                }
            }
        }

        /// <summary>
        /// Data for Filter callbacks.
        /// </summary>
        private class OldCallbackData
        {
            /// <summary>
            /// Gets or sets callback.
            /// </summary>
            /// <value>Codesys callback function</value>
            public NavigatorControlFilterCallback Callback { get; set; }

            /// <summary>
            /// Gets or sets a value indicating CallbackData.
            /// </summary>
            /// <value>Callback data.</value>
            public object CallbackData { get; set; }
        }
    }
}
