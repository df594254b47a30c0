/*
 * Exports the navigator node of a redundancy object to a temporary XML file, and later imports
 * that file into the primary project; the file path is kept in static state between the two calls.
 * ExportRedundancyConfiguration searches every navigator view for the object's node, also
 * recording the active application's node, then picks the project's compiler profile.
 * PerformExport runs ExportToFile under an abortable progress callback. ExportToFile adds
 * unselected ancestors that lie between selected nodes, and DoExport groups the nodes by
 * structured view and writes one StructuredView element per view inside an ExportFile root.
 * ImportRedundancyConfiguration depends on a prior successful export for its path. DumpInnerXml
 * and its helpers copy XML from a reader to a writer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using _3S.ElreVia;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.NavigatorControl;
using _3S.ElreVia.ObjectCommands;
using Evsatro.Utilities;

namespace Evsatro.Devices.ProjectUpdate
{
    public static class UpdateRedundancyConfiguration
    {
        /// <summary>
        /// Reset to null at the start of each export, then set to the navigator node of the
        /// project's active application; it stays null when no view shows that node.
        /// </summary>
        public static ISVNode Application { get; set; }

        /// <summary>
        /// Written by ExportRedundancyConfiguration and read by ImportRedundancyConfiguration, so
        /// the two calls must run in that order.
        /// </summary>
        private static string selectedPath;

        /// <summary>
        /// Returns false, and exports nothing, when no navigator shows the object's node; the
        /// caller then keeps the object.
        /// </summary>
        public static bool ExportRedundancyConfiguration(IMetaObject imoRed)
        {
            IProject project = AP.Deps.Engine.Projects.PrimaryProject;
            Application = null;
            // A one-element array, because the export path works on node arrays.
            ISVNode[] rgsvnDevice = new ISVNode[1];
            foreach (IView view in AP.Deps.Engine.Frame.GetViews())
            {
                if (view is INavigatorControl navigator)
                {
                    foreach (ISVNode SVNode in navigator.AllSVNodes)
                    {
                        // Because of the else-if, a node matching the active application is not
                        // also checked against imoRed. The break below leaves only the inner loop,
                        // so a later navigator that shows the same objects overwrites both
                        // results.
                        if (SVNode.ObjectGuid == project.ActiveApplication)
                        {
                            Application = SVNode;
                        }

                        else if (SVNode.ObjectGuid == imoRed.ObjectGuid)
                        {
                            rgsvnDevice[0] = SVNode;
                        }

                        if (Application != null && rgsvnDevice[0] != null)
                        {
                            break;
                        }
                    }
                }
            }

            if (rgsvnDevice[0] == null)
            {
                selectedPath = null;
                return false;
            }

            // The component manager's active profile is the fallback; when a primary project
            // exists, its own profile replaces it.
            Profile compilerProfile = ComponentManager.Singleton.ActiveProfile;
            string profileName = ComponentManager.Singleton.ActiveProfileName;
            if (AP.Deps.Engine.Projects.PrimaryProject != null)
            {
                AP.Deps.ObjectMgr.GetProfile(AP.Deps.Engine.Projects.PrimaryProject.Handle, out compilerProfile,
                    out profileName);
            }

            // We export into a temp file
            selectedPath = Path.GetTempFileName();
            IArchiveReporter archiveReporter = new ArchiveReporter();
            // Exceptions from the export, including CancelledByUserException raised on abort, are
            // not caught here and propagate to the caller instead of returning true.
            PerformExport(rgsvnDevice, selectedPath, compilerProfile, profileName, archiveReporter);
            return true;
        }

        /// <summary>
        /// Reads back the file written by the last export. selectedPath is null if no export has
        /// run in this process or the last one found no node, and then nothing is imported.
        /// </summary>
        public static void ImportRedundancyConfiguration()
        {
            ImportRedunancyObject redImporter = new ImportRedunancyObject();
            IEnumerable<string> argss1 = new List<string> { selectedPath };
            // The import gets a single-path list, and the last two arguments are passed as null.
            redImporter.Import(AP.Deps.Engine.Projects.PrimaryProject.Handle, argss1, null, null);
        }

        internal static void PerformExport(ISVNode[] nodes, string destination, Profile profile, string profileName,
            IArchiveReporter archiveReporter)
        {
            if (nodes == null || nodes.Length == 0)
            {
                return;
            }
            
            // The callback is made abortable so that ProgressReporter can see Aborting and stop
            // the copy; the finally block ends the lengthy operation even when the export throws.
            IProgressCallback callback = AP.Deps.Engine.StartLengthyOperation();
            callback.Abortable = true;
            try
            {
                ExportToFile(nodes, destination, profile, profileName, callback, archiveReporter);
            }
            finally
            {
                callback?.Finish();
            }
        }        
        
        internal static void DumpInnerXml(XmlTextWriter writer, XmlReader source)
        {
            // Acts only on a reader that is actively reading. On a node that is neither an element
            // nor an attribute it just advances one node, so a caller can call it in a loop.
            if (source.ReadState != ReadState.Interactive) return;
            if (source.NodeType != XmlNodeType.Attribute && source.NodeType != XmlNodeType.Element)
            {
                source.Read();
                return;
            }
            SetNamespacesFlag(writer, source);
            if (source.NodeType == XmlNodeType.Attribute)
            {
                // Only the attribute's value is written, using the source quote character, so the
                // caller must already have opened the attribute on the writer.
                writer.QuoteChar = source.QuoteChar;
                WriteAttributeValue(writer, source);
            }
            // For an element, only its content is copied and not its own tags, because WriteNode
            // starts by reading past the start tag.
            if (source.NodeType == XmlNodeType.Element)
                WriteNode(writer, source, false);
        }

        private static void ExportToFile(ISVNode[] nodes, string file, Profile profile, string profileName, IProgressCallback callback, IArchiveReporter archiveReporter)
        {
            // Selected nodes are indexed by object guid so that ancestor lookups are hash checks.
            Hashtable selectedGuids = new Hashtable();
            foreach (ISVNode node in nodes)
                selectedGuids[node.ObjectGuid] = node;
            Hashtable parentNodes = new Hashtable();
            foreach (ISVNode node in nodes)
            {
                ISVNode svnode = node;
                if (svnode.Parent != null)
                {
                    ISVNode parentNode = null;
                    ISVNode svnode2 = svnode;
                    // The walk goes all the way to the root and keeps overwriting parentNode, so
                    // it ends on the highest selected ancestor.
                    while (svnode2.Parent != null)
                    {
                        svnode2 = svnode2.Parent;
                        if (selectedGuids.ContainsKey(svnode2.ObjectGuid))
                            parentNode = svnode2;
                    }
                    if (parentNode != null)
                    {
                        svnode2 = node;
                        // Walks back from the node up to that ancestor and collects every
                        // unselected node in between. Example: with A above B above C, and A and C
                        // selected, B is added so the exported tree stays connected.
                        while (svnode2.Parent != parentNode)
                        {
                            svnode2 = svnode2.Parent;
                            if (!selectedGuids.ContainsKey(svnode2.ObjectGuid))
                                parentNodes[svnode2.ObjectGuid] = svnode2;
                        }
                    }
                }
            }
            foreach (ISVNode node in parentNodes.Values)
                AP.Deps.ObjectMgr.GetMetaObjectStub(node.ProjectHandle, node.ObjectGuid);
            ArrayList extendedNodes = new ArrayList();
            extendedNodes.AddRange(nodes);
            extendedNodes.AddRange(parentNodes.Values);
            // The selected nodes come first and the added ancestors follow, in hashtable order.
            ISVNode[] actualNodes = (ISVNode[])extendedNodes.ToArray(typeof(ISVNode));
            DoExport(actualNodes, file, profile, profileName, callback, archiveReporter);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider",
            Justification = "TODO: Fix and remove this when possible.")]
        private static void DoExport(ISVNode[] nodes, string fileName, Profile profile, string profileName, IProgressCallback callback, IArchiveReporter archiveReporter)
        {
            if (nodes.Length == 0) return;
            ArrayList nodeList = new ArrayList(nodes);
            Hashtable structuredViews = new Hashtable();
            while (nodeList.Count > 0)
            {
                // Each pass takes the view of the first remaining node and moves every node of
                // that view out of the list.
                IStructuredView svi = ((ISVNode)nodeList[0]).StructuredView;
                ArrayList nodesInCurrentView = new ArrayList();
                for (int i = 0; i < nodeList.Count; i++)
                    if (((ISVNode)nodeList[i]).StructuredView == svi)
                    {
                        nodesInCurrentView.Add(nodeList[i]);
                        // The i-- makes up for the removal, so the element that shifts into index
                        // i is still checked.
                        nodeList.RemoveAt(i--);
                    }
                // Nodes whose view does not implement IStructuredView2 are dropped from the export
                // here.
                if (svi is IStructuredView2)
                {
                    ISVNode[] currentNodes = new ISVNode[nodesInCurrentView.Count];
                    nodesInCurrentView.CopyTo(currentNodes);
                    structuredViews[svi.StructuredViewGuid] = currentNodes;
                }
            }
            // File.Create truncates the temporary file that GetTempFileName already created.
            using (Stream writeStream = File.Create(fileName))
            {
                ProgressReporter progress = new ProgressReporter(callback, fileName);
                // The wrapper tags are written as raw UTF-8 bytes into the same stream that the
                // views copy their archives into, so their order in the file follows the order of
                // these writes.
                byte[] buffer = Encoding.UTF8.GetBytes("<ExportFile>" + Environment.NewLine);
                writeStream.Write(buffer, 0, buffer.Length);
                foreach (Guid guid in structuredViews.Keys)
                {
                    ISVNode[] curNodes = (ISVNode[])structuredViews[guid];
                    IStructuredView2 svi2 = curNodes[0].StructuredView as IStructuredView2;
                    if (svi2 == null)
                        continue;
                    // The "B" format writes the guid in braces, for example
                    // {00000000-0000-0000-0000-000000000000} for an empty guid.
                    buffer = Encoding.UTF8.GetBytes(string.Format(CultureInfo.InvariantCulture, "  <StructuredView Guid=\"{0}\">" + Environment.NewLine, guid.ToString("B")));
                    writeStream.Write(buffer, 0, buffer.Length);
                    // Views implementing IStructuredView4 also receive the compiler profile and
                    // the archive reporter; other views use the older overload that takes neither.
                    if (svi2 is IStructuredView4 svif4)
                        svif4.CopyToStream(curNodes, writeStream, CodesysGuids.GUID_COMPACTXMLARCHIVEWRITER, profile, profileName, false, progress.HandleProgress, archiveReporter);
                    else
                        svi2.CopyToStream(curNodes, writeStream, CodesysGuids.GUID_COMPACTXMLARCHIVEWRITER, false, progress.HandleProgress);
                    buffer = Encoding.UTF8.GetBytes("  </StructuredView>" + Environment.NewLine);
                    writeStream.Write(buffer, 0, buffer.Length);
                }
                buffer = Encoding.UTF8.GetBytes("</ExportFile>" + Environment.NewLine);
                writeStream.Write(buffer, 0, buffer.Length);
            }
        }

        private static void SetNamespacesFlag(XmlTextWriter writer, XmlReader source)
        {
            // XmlTextWriter can only handle namespace declarations as designed - reuse the reader's namespace flag!
            if (source is XmlTextReader reader)
                writer.Namespaces = reader.Namespaces;
            else if (source is XmlValidatingReader validatingReader)
                writer.Namespaces = validatingReader.Namespaces;
        }

        /// <summary>
        /// ReadAttributeValue steps through the attribute's value parts, and entity references are
        /// written as references rather than expanded.
        /// </summary>
        private static void WriteAttributeValue(XmlTextWriter writer, XmlReader source)
        {
            string attributeName = source.Name;
            while (source.ReadAttributeValue())
            {
                if (source.NodeType == XmlNodeType.EntityReference)
                    writer.WriteEntityRef(source.Name);
                else
                    writer.WriteString(source.Value);
            }
            // Moves the reader back from the value parts to the attribute node, so the caller's
            // position is unchanged.
            source.MoveToAttribute(attributeName);
        }

        private static void WriteNode(XmlTextWriter writer, XmlReader source, bool defAttr)
        {
            // A depth of -1 for a reader that has not started lets the loop copy the whole
            // document; otherwise only nodes deeper than the current one are copied.
            int d = (source.NodeType == XmlNodeType.None) ? -1 : source.Depth;
            while (source.Read() && d < source.Depth)
            {
                switch (source.NodeType)
                {
                    case XmlNodeType.Element:
                        writer.WriteStartElement(source.Prefix, source.LocalName, source.NamespaceURI);
                        writer.QuoteChar = source.QuoteChar;
                        // Passing false leaves out attributes that come only from DTD defaults.
                        writer.WriteAttributes(source, defAttr);
                        // An empty element produces no EndElement node, so it has to be closed
                        // here.
                        if (source.IsEmptyElement)
                            writer.WriteEndElement();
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
                        // The full form always writes a separate end tag, so a non-empty source
                        // element never collapses into a self-closing tag.
                        writer.WriteFullEndElement();
                        break;
                }
            }
            // Consumes the closing tag of the starting element, leaving the reader on the node
            // after it.
            if (d == (source.Depth) && source.NodeType == XmlNodeType.EndElement)
                source.Read();
        }

        /// <summary>
        /// Drops every cancel and warning message it receives.
        /// </summary>
        internal class ArchiveReporter : IArchiveReporter
        {
            public void Cancel(string message)
            {
            }

            public void Warn(string message)
            {
            }
        }
        
        internal class ProgressReporter
        {
            private IProgressCallback callback;
            private string fileName;

            public ProgressReporter(IProgressCallback callback, string fileName)
            {
                this.callback = callback;
                this.fileName = fileName;
            }

            public void HandleProgress(object sender, StructuredViewCopyNodeEventArgs e)
            {
                callback.TaskProgress(e.SVNode.Name);
                // The exception is thrown from inside CopyToStream and unwinds through DoExport;
                // the using block closes the file and PerformExport finishes the callback.
                if (callback.Aborting)
                    throw new CancelledByUserException();
            }
        }
    }
    
    
}
