/*
 * Imports objects from XML export files into a project tree. The Import overloads call
 * ReadEntries, which finds every StructuredView element in each file, writes it to a temporary
 * file and parses it into object stream entries. They then pass those entries to DoImport,
 * together with a target node and a structured view. DoImport pastes the entries either straight
 * from an object stream or through a compact XML archive in a temporary file. It derives the
 * result from any skip events and from whether the primary project's last-change time moved. The
 * nested message classes are written to the message storage, and ProgressReporter stands in when
 * the caller supplies no reporter.
 */
namespace Evsatro.Devices.ProjectUpdate
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml;

    using _3S.ElreVia;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Messages;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.ObjectCommands;
    using _3S.ElreVia.ObjectsWin;

    using Evsatro.Utilities;

    public class ImportRedunancyObject : INativeXmlImportService
    {
        #region INativeImportService Members
        /// <summary>
        /// Every entry is pasted under UpdateRedundancyConfiguration.Application, and the
        /// structured view is chosen from the project handle and the type of the first entry.
        /// </summary>
        public NativeXmlImportResult Import(int nProjectHandle, IEnumerable<string> fileNames, EntryFilter filterEntries, INativeImportProgressReporter reporter)
        {
            ISVObjectStreamEntry[] entries = ReadEntries(nProjectHandle, fileNames);

            // Null comes back when the dummy view is unavailable, a file name is null or the user
            // aborted reading; an empty array means no StructuredView element yielded any entries.
            if (entries == null || entries.Length == 0)

                return NativeXmlImportResult.Aborted;
            IStructuredView4 structuredView = null;
            // Only the first entry decides the view: device objects go to the device navigator
            // view, all others to the POU view, so a mixed set is pasted into the view chosen for
            // the first entry.
            if (entries[0].Object is IDeviceObject)
            { structuredView = AP.Deps.ObjectMgr.GetStructuredView(nProjectHandle, CodeBase.Guids.ObjectGuids.DeviceNavigatorFacotoryGuid) as IStructuredView4; }
            else
            { structuredView = AP.Deps.ObjectMgr.GetStructuredView(nProjectHandle, CodesysGuids.GUID_POU_VIEW) as IStructuredView4; }

            // Both lookups use an as-cast, so this also fires when the view exists but does not
            // implement IStructuredView4.
            if (structuredView == null)
            {
                throw new InvalidOperationException("StructuredView is not IStructuredView4");
            }

            return DoImport(structuredView, UpdateRedundancyConfiguration.Application, entries, reporter);
        }

        /// <summary>
        /// The rootNode argument is not used; the call goes to the ISVNode overload with the fixed
        /// Application node, so the target view and project come from that node.
        /// </summary>
        public NativeXmlImportResult Import(
            IPSNode rootNode,
            IEnumerable<string> fileNames,
            EntryFilter filterEntries,
            INativeImportProgressReporter reporter)
        {
            ISVNode placeholderRootNode = UpdateRedundancyConfiguration.Application;

            return Import(placeholderRootNode, fileNames, filterEntries, reporter);
        }

        /// <summary>
        /// The entries are read from the node's own project and run through filterEntries; if the
        /// filter returns null or nothing, the import is aborted without pasting. A null result
        /// from ReadEntries reaches filterEntries as null.
        /// </summary>
        public NativeXmlImportResult Import(ISVNode rootNode, IEnumerable<string> fileNames, EntryFilter filterEntries, INativeImportProgressReporter reporter)
        {
            IStructuredView4 structuredView = rootNode.StructuredView as IStructuredView4;
            if (structuredView == null)
            {
                throw new InvalidOperationException("StructuredView is not IStructuredView4");
            }

            ISVObjectStreamEntry[] entries = ReadEntries(rootNode.ProjectHandle, fileNames);
            ISVObjectStreamEntry[] importEntries = filterEntries(entries);

            if (importEntries != null && importEntries.Length > 0)
            {
                return DoImport(structuredView, rootNode, importEntries, reporter);
            }

            return NativeXmlImportResult.Aborted;
        }
        #endregion


        /// <summary>
        /// Overload resolution picks the ICollection overload below, so this does not recurse; a
        /// plain enumerable is copied into a list because reading needs a file count for the
        /// progress task.
        /// </summary>
        internal static ISVObjectStreamEntry[] ReadEntries(int nProjectHandle, IEnumerable<string> fileNames)
        {
            return ReadEntries(
                nProjectHandle,
                fileNames as ICollection<string> ?? new List<string>(fileNames));
        }


        #region Private Helper Functions

        [SuppressMessage(
            "StyleCop.CSharp.ReadabilityRules",
            "SA1130:UseLambdaSyntax",
            Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
        internal static NativeXmlImportResult DoImport(
            IStructuredView4 structuredView,
            ISVNode rootNode,
            ISVObjectStreamEntry[] entries,
            INativeImportProgressReporter reporter)
        {
            // Returns before anything else, so no progress operation is started and no temporary
            // file is created.
            if (structuredView == null)
            {
                return NativeXmlImportResult.Aborted;
            }

            // ProgressReporter prompts the user on name conflicts and ignores progress and skip
            // notifications.
            if (reporter == null)
            {
                reporter = new ProgressReporter();
            }

            bool importFailed = false;
            bool objectsWereSkipped = false;
            // The anonymous handler captures objectsWereSkipped so the paste can report back to
            // this method; a skip event with no object names does not count, but every event is
            // still forwarded to the reporter.
            StructuredViewPasteSkipEventHandler skipObjectsHandler = delegate(object sender, StructuredViewPasteSkipEventArgs e)
            {
                if (e.ObjectNames.Length > 0)
                {
                    objectsWereSkipped = true;
                }

                reporter.HandleSkip(sender, e);
            };

            // The primary project's last-change time is taken before pasting; comparing it
            // afterwards is how the method tells a paste that changed something from one that
            // changed nothing, for example after the conflict prompt cancelled it.
            DateTime origLastChange = AP.Deps.ObjectMgr.GetLastChange(AP.Deps.Engine.Projects.PrimaryProject.Handle);

            ISVObjectStream objectStream = structuredView.CreateObjectStream();
            foreach (ISVObjectStreamEntry entry in entries)
            {
                objectStream.AddEntry(entry);
            }

            // GetTempFileName creates an empty file at once, so it exists on both paths and is
            // deleted in finally even when the direct IStructuredView5 paste never uses it.
            string tmpFile = Path.GetTempFileName();
            IProgressCallback progressCallback = AP.Deps.Engine.StartLengthyOperation();
            progressCallback.Abortable = false;
            // Two steps match the write and read progress ticks of the archive path; the direct
            // paste ticks once.
            progressCallback.NextTask("Importing", 2, string.Empty);

            try
            {
                // IStructuredView5 can paste from the object stream itself; otherwise the stream
                // is serialized with the compact archive writer and read back with the matching
                // reader, because IStructuredView4 pastes from a byte stream.
                IStructuredView5 structuredView5 = structuredView as IStructuredView5;
                if (structuredView5 != null)
                {
                    progressCallback.TaskProgress(string.Empty);
                    structuredView5.PasteFromStream(
                        rootNode,
                        objectStream,
                        new StructuredViewPasteNodeEventHandler(reporter.HandleProgress),
                        new StructuredViewPasteConflictEventHandler(reporter.HandleConflict),
                        skipObjectsHandler);
                }
                else
                {
                    // The write stream is closed before the file is reopened for reading, so the
                    // reader sees the complete archive.
                    using (FileStream output = File.Create(tmpFile))
                    {
                        progressCallback.TaskProgress(string.Empty);
                        objectStream.Write(output, CodesysGuids.GUID_COMPACTXMLARCHIVEWRITER, null);
                        output.Flush();
                    }

                    using (FileStream input = File.OpenRead(tmpFile))
                    {
                        progressCallback.TaskProgress(string.Empty);
                        structuredView.PasteFromStream(
                            rootNode,
                            input,
                            CodesysGuids.GUID_COMPACTXMLARCHIVEREADER,
                            new StructuredViewPasteNodeEventHandler(
                                reporter.HandleProgress),
                            new StructuredViewPasteConflictEventHandler(reporter.HandleConflict),
                            skipObjectsHandler);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error goes into the Export/Import message category and is rethrown to the
                // caller; finally still deletes the temporary file and ends the progress
                // operation.
                AP.Deps.MessageStorage.AddMessage(ExportImportMessageCategory.Singleton, new ImportErrorMessage(ex));
                importFailed = true;
                throw;
            }
            finally
            {
                File.Delete(tmpFile);

                progressCallback.Finish();
            }

            if (importFailed)
            {
                return NativeXmlImportResult.Interrupted;
            }

            // Skipping takes precedence over success: a paste that imported some objects and
            // skipped others returns SkippedObjects.
            if (objectsWereSkipped)
            {
                return NativeXmlImportResult.SkippedObjects;
            }

            // An unchanged timestamp means nothing was pasted, which is reported as Aborted rather
            // than Success.
            if (AP.Deps.ObjectMgr.GetLastChange(AP.Deps.Engine.Projects.PrimaryProject.Handle) != origLastChange)
            {
                return NativeXmlImportResult.Success;
            }

            return NativeXmlImportResult.Aborted;
        }
        [SuppressMessage(
            "Microsoft.Security",
            "CA3075:InsecureDTDProcessing",
            Justification = "TODO: Fix and remove this when possible.")]
        internal static ISVObjectStreamEntry[] ReadEntries(int nProjectHandle, ICollection<string> fileNames)
        {
            // The dummy view serves only as a factory for object streams, so files can be parsed
            // without reference to the view they will later be pasted into.
            var dummyStructuredView =
                AP.Deps.ObjectMgr.GetStructuredView(
                    nProjectHandle,
                    CodesysGuids.GUID_DUMMYSTRUCTUREDVIEW) as IStructuredView4;
            if (dummyStructuredView == null)
            {
                return null;
            }

            List<ISVObjectStreamEntry> entriesList = new List<ISVObjectStreamEntry>();
            IProgressCallback progressCallback = AP.Deps.Engine.StartLengthyOperation();
            progressCallback.Abortable = true;
            // The task length is the file count, which is why this overload needs an ICollection.
            progressCallback.NextTask("Reading import files...", fileNames.Count, "file(s)");
            try
            {
                foreach (string fileName in fileNames)
                {
                    progressCallback.TaskProgress(fileName);
                    // The abort flag is checked after each tick; a null name ends the whole read
                    // instead of skipping that file.
                    if (progressCallback.Aborting || fileName == null)
                    {
                        return null;
                    }

                    // XmlResolver is set to null so that external references in the file are not
                    // resolved; a missing file throws here, and the exception passes through
                    // finally.
                    using (XmlReader reader = new XmlTextReader(new StreamReader(fileName)) { XmlResolver = null })
                    {
                        // A do-while loop checks the reader's initial position before the first
                        // Read, then tests every node after it.
                        do
                        {
                            // StructuredView is the only root element allowed
                            if (reader.NodeType == XmlNodeType.Element &&
                                reader.Name == "StructuredView")
                            {
                                string tmpFile = Path.GetTempFileName();
                                // The reader is passed to
                                // UpdateRedundancyConfiguration.DumpInnerXml, which writes into a
                                // temporary file that is then parsed as an archive.
                                using (XmlTextWriter tmp = new XmlTextWriter(tmpFile, null))
                                {
                                    UpdateRedundancyConfiguration.DumpInnerXml(tmp, reader);
                                }

                                ISVObjectStream objectStream = null;
                                // The compact archive reader is tried first; any exception
                                // triggers a second attempt on a fresh stream with the plain XML
                                // archive reader, and an exception there propagates out of
                                // ReadEntries.
                                try
                                {
                                    using (FileStream input = File.OpenRead(tmpFile))
                                    {
                                        objectStream = dummyStructuredView.CreateObjectStream();
                                        objectStream.Read(input, CodesysGuids.GUID_COMPACTXMLARCHIVEREADER);
                                    }
                                }
                                catch
                                {
                                    // fallback with XmlArchiveReader
                                    using (FileStream input = File.OpenRead(tmpFile))
                                    {
                                        objectStream = dummyStructuredView.CreateObjectStream();
                                        objectStream.Read(input, CodesysGuids.GUID_XMLARCHIVEREADER);
                                    }
                                }
                                finally
                                {
                                    if (tmpFile != null)
                                    {
                                        File.Delete(tmpFile);
                                    }
                                }

                                if (objectStream != null)
                                {
                                    // Entries are copied out by index, so their order follows the
                                    // order within each stream and then the order of files.
                                    for (int index = 0; index < objectStream.EntryCount; index++)
                                    {
                                        entriesList.Add(objectStream.GetEntry(index));
                                    }
                                }
                            }
                        }
                        while (reader.Read());
                    }
                }
            }
            finally
            {
                progressCallback.Finish();
            }

            return entriesList.ToArray();
        }
        #endregion


        #region Messages Members
        [SuppressMessage(
            "Microsoft.Design",
            "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "TODO: Fix and remove this when possible.")]
        public class ExportImportMessageCategory : IMessageCategory
        {
            /// <summary>
            /// Created lazily on first access, without locking, so concurrent first calls could
            /// each create an instance.
            /// </summary>
            static IMessageCategory singleton;
            public static IMessageCategory Singleton
            {
                get
                {
                    if (singleton == null)
                    {
                        singleton = new ExportImportMessageCategory();
                    }

                    return singleton;
                }
            }

            /// <summary>
            /// The category has no icon.
            /// </summary>
            public System.Drawing.Icon Icon
            {
                get { return null; }
            }

            public string Text { get { return "Export/Import"; } }
        }

        [SuppressMessage(
            "Microsoft.Design",
            "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "TODO: Fix and remove this when possible.")]
        public class ImportProgressMessage : IMessage
        {
            /// <summary>
            /// fileName is optional and only changes the wording of Text.
            /// </summary>
            private string fileName;
            private string objectName;

            public ImportProgressMessage(string objectName) :
                this(objectName, null)
            {
            }

            public ImportProgressMessage(string objectName, string fileName)
            {
                if (objectName == null)
                {
                    throw new ArgumentNullException("objectName");
                }

                this.objectName = objectName;
                this.fileName = fileName;
            }

            #region Message Members
            /// <summary>
            /// Length, ObjectGuid, Position, PositionOffset and ProjectHandle return fixed values,
            /// so the message is not tied to any object or source position.
            /// </summary>
            public short Length
            {
                get { return 0; }
            }

            public Guid ObjectGuid
            {
                get { return Guid.Empty; }
            }

            public long Position
            {
                get { return -1; }
            }

            public short PositionOffset
            {
                get { return 0; }
            }

            public int ProjectHandle
            {
                get { return -1; }
            }

            /// <summary>
            /// Severity.Text marks this as an informational entry, not a warning or error.
            /// </summary>
            public Severity Severity
            {
                get { return Severity.Text; }
            }

            public string Text
            {
                get
                {
                    // For example, object "Main" and file "a.xml" give "Importing object 'Main'
                    // from file 'a.xml'".
                    if (this.fileName != null)
                    {
                        return string.Format(
                            CultureInfo.InvariantCulture,
                            "Importing object '{0}' from file '{1}'",
                            this.objectName,
                            this.fileName);
                    }
                    else
                    {
                        return string.Format(
                            CultureInfo.InvariantCulture,
                            "Importing object '{0}'",
                            this.objectName);
                    }
                }
            }
            #endregion
        }

        [SuppressMessage(
            "Microsoft.Design",
            "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "TODO: Fix and remove this when possible.")]
        public class ImportErrorMessage : IMessage
        {
            string fileName;
            Exception _exception;

            /// <summary>
            /// With no file name, Text uses the generic wording "Error during import: ...".
            /// </summary>
            public ImportErrorMessage(Exception ex) :
                this(null, ex)
            {
            }

            public ImportErrorMessage(string fileName, Exception exception)
            {
                // The exception is required because Text always reads its Message.
                if (exception == null)
                {
                    throw new ArgumentNullException("exception");
                }

                this.fileName = fileName;
                _exception = exception;
            }

            #region Message Members
            /// <summary>
            /// The position members return the same fixed values as the other messages, so the
            /// error is not tied to a location.
            /// </summary>
            public short Length
            {
                get { return 0; }
            }

            public Guid ObjectGuid
            {
                get { return Guid.Empty; }
            }

            public long Position
            {
                get { return -1; }
            }

            public short PositionOffset
            {
                get { return 0; }
            }

            public int ProjectHandle
            {
                get { return -1; }
            }

            /// <summary>
            /// Error severity sets it apart from the progress and skip messages.
            /// </summary>
            public Severity Severity
            {
                get { return Severity.Error; }
            }

            public string Text
            {
                get
                {
                    if (this.fileName != null)
                    {
                        return string.Format(
                            CultureInfo.InvariantCulture,
                            "Error importing file '{0}': {1}",
                            this.fileName,
                            this._exception.Message);
                    }
                    else
                    {
                        return string.Format(
                            CultureInfo.InvariantCulture,
                            "Error during import: {0}",
                            this._exception.Message);
                    }
                }
            }
            #endregion
        }

        [SuppressMessage(
            "Microsoft.Design",
            "CA1034:NestedTypesShouldNotBeVisible",
            Justification = "TODO: Fix and remove this when possible.")]
        public class ImportSkipMessage : IMessage
        {
            string _objectName;

            /// <summary>
            /// The object name is required because it is the only data shown in Text.
            /// </summary>
            public ImportSkipMessage(string objectName)
            {
                if (objectName == null)
                {
                    throw new ArgumentNullException("objectName");
                }
                this._objectName = objectName;
            }

            #region Message Members
            public short Length
            {
                get { return 0; }
            }

            public Guid ObjectGuid
            {
                get { return Guid.Empty; }
            }

            public long Position
            {
                get { return -1; }
            }

            public short PositionOffset
            {
                get { return 0; }
            }

            public int ProjectHandle
            {
                get { return -1; }
            }

            /// <summary>
            /// A skipped object is reported as a warning and does not count as a failure.
            /// </summary>
            public Severity Severity
            {
                get { return Severity.Warning; }
            }

            public string Text
            {
                get
                {
                    return string.Format(
                        CultureInfo.InvariantCulture,
                        "It is not allowed to add object '{0}' at the selected position. The import of this object was skipped.",
                        this._objectName);
                }
            }
            #endregion
        }
        #endregion


        #region ProgressReporter
        /// <summary>
        /// Fallback reporter used by DoImport: it prompts on conflicts and ignores progress and
        /// skip events.
        /// </summary>
        class ProgressReporter : INativeImportProgressReporter
        {
            public void HandleConflict(object sender, StructuredViewPasteConflictEventArgs e)
            {
                // Names are collected in conflict order, so choices[i] from the prompt lines up
                // with e.Conflicts[i].
                string[] objectNames = new string[e.Conflicts.Length];
                for (int i = 0; i < objectNames.Length; i++)
                {
                    objectNames[i] = e.Conflicts[i].Name;
                }

                bool[] choices;
                // The prompt defaults to Yes; on Yes each conflict's overwrite flag takes the
                // user's choice, while any other answer cancels the whole paste.
                if (AP.Deps.Engine.MessageService.Prompt(
                    "One or more objects to import are already existing. Please select those objects which you want to be overwritten.",
                    objectNames,
                    PromptChoice.YesNo,
                    PromptResult.Yes,
                    out choices) == PromptResult.Yes)
                {
                    for (int i = 0; i < e.Conflicts.Length; i++)
                    {
                        e.SetOverwriteFlag(i, choices[i]);
                    }
                }
                else
                {
                    e.Cancel = true;
                }
            }

            /// <summary>
            /// Progress and skip notifications are ignored here; skips are still counted by
            /// DoImport's own handler.
            /// </summary>
            public void HandleProgress(object sender, StructuredViewPasteNodeEventArgs e)
            {
            }
            public void HandleSkip(object sender, StructuredViewPasteSkipEventArgs e)
            {
            }
        }
        #endregion
    }



}
