namespace Evsatro.Devices.ProjectUpdate
{
    /// <summary>
    /// Implementation of the interface INativeXmlImportService.
    /// </summary>
    public class ImportRedunancyObject : _3S.ElreVia.ObjectCommands.INativeXmlImportService
    {
        /// <summary>
        /// Provides messages for the CoDeSys Message Service (3s.CoDeSys.Core).
        /// </summary>
        public class ExportImportMessageCategory : _3S.ElreVia.Core.Messages.IMessageCategory
        {
            /// <summary>
            /// Created on first access and then reused, so all import messages share one category
            /// instance.
            /// </summary>
            private static _3S.ElreVia.Core.Messages.IMessageCategory singleton;

            /// <summary>
            /// Gets a singleton instance of the <see cref="_3S.CoDeSys.Core.Messages.IMessageCategory"/>
            /// class.
            /// </summary>
            public static _3S.ElreVia.Core.Messages.IMessageCategory Singleton
            {
                get
                {
                    if (ExportImportMessageCategory.singleton == null)
                    {
                        ExportImportMessageCategory.singleton = new ExportImportMessageCategory();
                    }

                    return ExportImportMessageCategory.singleton;
                }
            }

            /// <summary>
            /// Gets a <see cref="System.Drawing.Icon"/> associated with messages of this category.
            /// </summary>
            public System.Drawing.Icon Icon
            {
                get
                {
                    // No icon is provided for this category.
                    return null;
                }
            }

            /// <summary>
            /// Gets the name of this category.
            /// </summary>
            public string Text
            {
                get
            {
                    return "Export/Import";
                }
            }
        }

        /// <summary>
        /// Implementation of the <see cref="_3S.CoDeSys.Core.Messages.IMessage"/> interface
        /// which represents an item in the import progress message category.
        /// </summary>
        public class ImportProgressMessage : _3S.ElreVia.Core.Messages.IMessage
        {
            private string objectName;
            private string fileName;

            /// <summary>
            /// Initializes a new instance of the <see cref="ImportProgressMessage"/> class.
            /// </summary>
            /// <param name="objectName">The name of the object to import.</param>
            /// <exception cref="System.ArgumentNullException">
            /// <paramref name="objectName"/> is <see langword="null"/>.
            /// </exception>
            public ImportProgressMessage(string objectName)
                : this(objectName, null)
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="ImportProgressMessage"/> class.
            /// </summary>
            /// <param name="objectName">The name of the object to import.</param>
            /// <param name="fileName">The name of the file from which the object is imported.</param>
            /// <exception cref="System.ArgumentNullException">
            /// <paramref name="objectName"/> is <see langword="null"/>.
            /// </exception>
            public ImportProgressMessage(string objectName, string fileName)
            {
                // objectName is required. fileName is optional and only selects the longer message
                // text.
                if (objectName == null)
                {
                    throw new System.ArgumentNullException("objectName");
                }

                this.objectName = objectName;
                this.fileName = fileName;
            }

            /// <summary>
            /// Gets the length in bytes of the relevant text section
            /// whithin <see cref="_3S.CoDeSys.Core.Messages.IMessage.Text"/> which analyzed the error.
            /// <para>
            /// This data is only valid if <see cref="_3S.CoDeSys.Core.Messages.IMessage.ObjectGuid"/>
            /// is unequal <see cref="System.Guid.Empty"/>.</para>
            /// </summary>
            public short Length
            {
                get
                {
                    // Length, Position and PositionOffset carry no location, because ObjectGuid is
                    // always Guid.Empty.
                    return 0;
                }
            }

            /// <summary>
            /// Gets the unique identifier (guid) of the item which summarizes the message.
            /// </summary>
            public System.Guid ObjectGuid
            {
                get
                {
                    return System.Guid.Empty;
                }
            }

            /// <summary>
            /// Gets the position of the relevant text section within <see cref="_3S.CoDeSys.Core.Messages.IMessage.Text"/>.
            /// <para>This data is only valid if <see cref="_3S.CoDeSys.Core.Messages.IMessage.ObjectGuid"/> is unequal
            /// <see cref="System.Guid.Empty"/>.</para>
            /// </summary>
            public long Position
            {
                get
                {
                    // -1 marks that there is no text position.
                    return -1;
                }
            }

            /// <summary>
            /// Gets the offset of the position of relevant text section whithin <see cref="_3S.CoDeSys.Core.Messages.IMessage.Text"/>
            /// and the position of the relevant text section within the source code.
            /// </summary>
            public short PositionOffset
            {
                get
                {
                    return 0;
                }
            }

            /// <summary>
            /// Gets the handle of the project information object.
            /// </summary>
            public int ProjectHandle
            {
                get
                {
                    // -1 means the message is not tied to a project.
                    return -1;
                }
            }

            /// <summary>
            /// Gets the severity of the message item.
            /// </summary>
            public _3S.ElreVia.Core.Messages.Severity Severity
            {
                get
                {
                    // Progress entries are informational text, not warnings or errors.
                    return _3S.ElreVia.Core.Messages.Severity.Text;
                }
            }

            /// <summary>
            /// Gets the text which summarizes the message item.
            /// </summary>
            public string Text
            {
                get
                {
                    if (this.fileName != null)
                    {
                        // Invariant culture keeps the message format the same under every UI
                        // culture.
                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, "Importing object '{0}' from file '{1}'", this.objectName, this.fileName);
                    }
                    else
                    {
                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, "Importing object '{0}'", this.objectName); 
                    }
                }
            }
        }

        /// <summary>
        /// Implementation of the <see cref="_3S.CoDeSys.Core.Messages.IMessage"/> interface
        /// which represents an error that occurred during the import.
        /// </summary>
        public class ImportErrorMessage : _3S.ElreVia.Core.Messages.IMessage
        {
            private System.Exception _exception;
            private string fileName;

            /// <summary>
            /// Initializes a new instance of the <see cref="ImportErrorMessage"/> class.
            /// </summary>
            /// <param name="ex">The exception which was thrown during the import operation.</param>
            public ImportErrorMessage(System.Exception ex)
                : this(null, ex)
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="ImportErrorMessage"/> class.
            /// </summary>
            /// <param name="fileName">Name of the file.</param>
            /// <param name="exception">The exception.</param>
            public ImportErrorMessage(string fileName, System.Exception exception)
            {
                // The exception is required, because Text always reads its Message. The file name
                // may be null and only selects the text variant.
                if (exception == null)
                {
                    throw new System.ArgumentNullException("exception");
                }

                this.fileName = fileName;
                this._exception = exception;
            }

            /// <summary>
            /// Gets the length in bytes of the relevant text section
            /// whithin <see cref="_3S.CoDeSys.Core.Messages.IMessage.Text"/> which analyzed the error.
            /// <para>
            /// This data is only valid if <see cref="_3S.CoDeSys.Core.Messages.IMessage.ObjectGuid"/>
            /// is unequal <see cref="System.Guid.Empty"/>.</para>
            /// </summary>
            public short Length
            {
                get
                {
                    return 0;
                }
            }

            /// <summary>
            /// Gets the unique identifier (guid) of the item which summarizes the message.
            /// </summary>
            public System.Guid ObjectGuid
            {
                get
                {
                    return System.Guid.Empty;
                }
            }

            /// <summary>
            /// Gets the position of the relevant text section within <see cref="_3S.CoDeSys.Core.Messages.IMessage.Text"/>.
            /// <para>This data is only valid if <see cref="_3S.CoDeSys.Core.Messages.IMessage.ObjectGuid"/> is unequal
            /// <see cref="System.Guid.Empty"/>.</para>
            /// </summary>
            public long Position
            {
                get
                {
                    return -1;
                }
            }

            /// <summary>
            /// Gets the offset of the position of relevant text section whithin <see cref="_3S.CoDeSys.Core.Messages.IMessage.Text"/>
            /// and the position of the relevant text section within the source code.
            /// </summary>
            public short PositionOffset
            {
                get
                {
                    return 0;
                }
            }

            /// <summary>
            /// Gets the handle of the project information object.
            /// </summary>
            public int ProjectHandle
            {
                get
                {
                    return -1;
                }
            }

            /// <summary>
            /// Gets the severity of the message item.
            /// </summary>
            public _3S.ElreVia.Core.Messages.Severity Severity
            {
                get
                {
                    // Import failures are reported with Error severity.
                    return _3S.ElreVia.Core.Messages.Severity.Error;
                }
            }

            /// <summary>
            /// Gets the text which summarizes the message item.
            /// </summary>
            public string Text
            {
                get
                {
                    if (this.fileName != null)
                    {
                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, "Error importing file '{0}': {1}", this.fileName, this._exception.Message);
                    }
                    else
                    {
                        return string.Format(System.Globalization.CultureInfo.InvariantCulture, "Error during import: {0}", this._exception.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Implementation of the <see cref="_3S.CoDeSys.Core.Messages.IMessage"/> interface
        /// which represents an object that was skipped during the import.
        /// </summary>
        public class ImportSkipMessage : _3S.ElreVia.Core.Messages.IMessage
        {
            /// <summary>
            /// Name of the object which couldn't be imported.
            /// </summary>
            private string _objectName;

            /// <summary>
            /// Initializes a new instance of the <see cref="ImportSkipMessage"/> class.
            /// </summary>
            /// <param name="objectName">The name of the object which was skipped in the import operation.</param>
            /// <exception cref="System.ArgumentNullException">
            /// If <paramref name="objectName"/> is <see langword="null"/>.
            /// </exception>
            public ImportSkipMessage(string objectName)
            {
                // The name is required because Text always inserts it.
                if (objectName == null)
                {
                    throw new System.ArgumentNullException("objectName");
                }

                this._objectName = objectName;
            }

            /// <summary>
            /// Gets the length in bytes of the relevant text section
            /// whithin <see cref="_3S.CoDeSys.Core.Messages.IMessage.Text"/> which analyzed the error.
            /// <para>
            /// This data is only valid if <see cref="_3S.CoDeSys.Core.Messages.IMessage.ObjectGuid"/>
            /// is unequal <see cref="System.Guid.Empty"/>.</para>
            /// </summary>
            public short Length
            {
                get
                {
                    return 0;
                }
            }

            /// <summary>
            /// Gets the unique identifier (guid) of the item which summarizes the message.
            /// </summary>
            public System.Guid ObjectGuid
            {
                get
                {
                    return System.Guid.Empty;
                }
            }

            /// <summary>
            /// Gets the position of the relevant text section within <see cref="_3S.CoDeSys.Core.Messages.IMessage.Text"/>.
            /// <para>This data is only valid if <see cref="_3S.CoDeSys.Core.Messages.IMessage.ObjectGuid"/> is unequal
            /// <see cref="System.Guid.Empty"/>.</para>
            /// </summary>
            public long Position
            {
                get
                {
                    return -1;
                }
            }

            /// <summary>
            /// Gets the offset of the position of relevant text section whithin <see cref="_3S.CoDeSys.Core.Messages.IMessage.Text"/>
            /// and the position of the relevant text section within the source code.
            /// </summary>
            public short PositionOffset
            {
                get
                {
                    return 0;
                }
            }

            /// <summary>
            /// Gets the handle of the project information object.
            /// </summary>
            public int ProjectHandle
            {
                get
                {
                    return -1;
                }
            }

            /// <summary>
            /// Gets the severity of the message item.
            /// </summary>
            public _3S.ElreVia.Core.Messages.Severity Severity
            {
                get
                {
                    // A skipped object is a warning; the rest of the import still proceeds.
                    return _3S.ElreVia.Core.Messages.Severity.Warning;
                }
            }

            /// <summary>
            /// Gets the text which summarizes the message item.
            /// </summary>
            public string Text
            {
                get
                {
                    return string.Format(System.Globalization.CultureInfo.InvariantCulture, "It is not allowed to add object '{0}' at the selected position. The import of this object was skipped.", _objectName);
                }
            }
        }

        /// <summary>
        /// This is the fallback reporter used when the caller passes none. It only answers
        /// conflicts and ignores progress and skip events.
        /// </summary>
        class ProgressReporter : _3S.ElreVia.ObjectCommands.INativeImportProgressReporter
        {
            public void HandleConflict(object sender, _3S.ElreVia.Core.Objects.StructuredViewPasteConflictEventArgs e)
            {
                bool[] values;
                var messages = new string[e.Conflicts.Length];
                for (int i = 0; i < messages.Length; i++)
                {
                    messages[i] = e.Conflicts[i].Name;
                }

                // The prompt lists the conflicting names in the same order as e.Conflicts, so
                // values[i] is the overwrite choice for Conflicts[i].
                if (_3S.ElreVia.Core.SystemInstances.Engine.MessageService.Prompt("One or more objects to import are already existing. Please select those objects which you want to be overwritten.", messages, _3S.ElreVia.Core.PromptChoice.OKCancel, _3S.ElreVia.Core.PromptResult.OK, out values) == _3S.ElreVia.Core.PromptResult.OK)
                {
                    for (int i = 0; i < e.Conflicts.Length; i++)
                    {
                        e.SetOverwriteFlag(i, values[i]);
                    }
                }
                else
                {
                    // Cancelling the prompt cancels the whole paste, not just the conflicting
                    // objects.
                    e.Cancel = true;
                }
            }

            public void HandleProgress(object sender, _3S.ElreVia.Core.Objects.StructuredViewPasteNodeEventArgs e)
            {
            }

            public void HandleSkip(object sender, _3S.ElreVia.Core.Objects.StructuredViewPasteSkipEventArgs e)
            {
            }
        }

        /// <summary>
        /// Default implementation of <see cref="_3S.CoDeSys.ObjectCommands.INativeXmlImportService.Import(int, IEnumerable{string}, _3S.CoDeSys.ObjectCommands.EntryFilter, _3S.CoDeSys.ObjectCommands.INativeImportProgressReporter)"/> which delegates the
        /// call to <see cref="DoImport(_3S.CoDeSys.Core.Objects.IStructuredView4, _3S.CoDeSys.Core.Objects.ISVNode, _3S.CoDeSys.Core.Objects.ISVObjectStreamEntry[], _3S.CoDeSys.ObjectCommands.INativeImportProgressReporter)"/>.
        /// </summary>
        /// <param name="nProjectHandle">Handle of a CoDeSys project.</param>
        /// <param name="fileNames">Collection of files to import.</param>
        /// <param name="filterEntries">Filter function to check which objects should be imported.</param>
        /// <param name="reporter">Used to report about the import process.</param>
        /// <returns>
        /// <see cref="NativeXmlImportResult.Success"/> if the import was successful.
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Hungarian notation used by interface.")]
        public _3S.ElreVia.ObjectCommands.NativeXmlImportResult Import(int nProjectHandle, System.Collections.Generic.IEnumerable<string> fileNames, _3S.ElreVia.ObjectCommands.EntryFilter filterEntries, _3S.ElreVia.ObjectCommands.INativeImportProgressReporter reporter)
        {
            // Read the entries
            var entries = ReadEntries(nProjectHandle, fileNames);

            // A missing dummy view, an abort or files without StructuredView elements all end here
            // as Success, and the project is not touched.
            if (entries == null || entries.Length == 0)
            {
                return _3S.ElreVia.ObjectCommands.NativeXmlImportResult.Success;
            }

            _3S.ElreVia.Core.Objects.IStructuredView4 structuredView;

            // Only the first entry picks the target view. A device object sends the whole batch to
            // the device navigator and anything else sends it to the POU view, so a set of files
            // that mixes device and program objects is pasted into one view only.
            if (entries[0].Object is _3S.ElreVia.DeviceObject.IDeviceObject)
            {
                structuredView = _3S.ElreVia.Core.SystemInstances.ObjectMgr.GetStructuredView(nProjectHandle, Evsatro.Utilities.CodesysGuids.GUID_DEVICENAVIGATORFACTORY) as _3S.ElreVia.Core.Objects.IStructuredView4;
            }
            else
            {
                structuredView = _3S.ElreVia.Core.SystemInstances.ObjectMgr.GetStructuredView(nProjectHandle, Evsatro.Utilities.CodesysGuids.GUID_POU_VIEW) as _3S.ElreVia.Core.Objects.IStructuredView4;
            }

            if (structuredView == null)
            {
                // Both views must implement IStructuredView4, because DoImport needs
                // CreateObjectStream and PasteFromStream.
                throw new System.InvalidOperationException("StructuredView is not IStructuredView4");
            }

            // The paste target is always UpdateRedundancyConfiguration.Application, whichever view
            // was chosen above.
            return DoImport(structuredView, Evsatro.Devices.ProjectUpdate.UpdateRedundancyConfiguration.Application, entries, reporter);

        }

        /// <summary>
        /// Default implementation of
        /// <see cref="_3S.CoDeSys.ObjectCommands.INativeXmlImportService.Import(_3S.CoDeSys.Core.Objects.ISVNode, 
        /// IEnumerable{string}, _3S.CoDeSys.ObjectCommands.EntryFilter, 
        /// _3S.CoDeSys.ObjectCommands.INativeImportProgressReporter)"/> which delegates the
        /// call to <see cref="DoImport(_3S.CoDeSys.Core.Objects.IStructuredView4, _3S.CoDeSys.Core.Objects.ISVNode, _3S.CoDeSys.Core.Objects.ISVObjectStreamEntry[], _3S.CoDeSys.ObjectCommands.INativeImportProgressReporter)"/>.
        /// </summary>
        /// <param name="rootNode">Root node of the tree where the import begins.</param>
        /// <param name="fileNames">Collection of files to import.</param>
        /// <param name="filterEntries">Filter function to check which objects should be imported.</param>
        /// <param name="reporter">Used to report about the import process.</param>
        /// <returns>
        /// <see cref="_3S.CoDeSys.ObjectCommands.NativeXmlImportResult.Success"/> if the import was successful.
        /// </returns>
        public _3S.ElreVia.ObjectCommands.NativeXmlImportResult Import(_3S.ElreVia.Core.Objects.IPSNode rootNode, System.Collections.Generic.IEnumerable<string> fileNames, _3S.ElreVia.ObjectCommands.EntryFilter filterEntries, _3S.ElreVia.ObjectCommands.INativeImportProgressReporter reporter)
        {
            // Delegates to the ISVNode overload with UpdateRedundancyConfiguration.Application as
            // the node below which the objects are pasted.
            var isvNode = Evsatro.Devices.ProjectUpdate.UpdateRedundancyConfiguration.Application;
            return Import(isvNode, fileNames, filterEntries, reporter);
        }

        /// <summary>
        /// Default implementation of <see cref="_3S.CoDeSys.ObjectCommands.INativeXmlImportService.Import(_3S.CoDeSys.Core.Objects.ISVNode, IEnumerable{string}, 
        /// _3S.CoDeSys.ObjectCommands.EntryFilter, _3S.CoDeSys.ObjectCommands.INativeImportProgressReporter)"/>
        /// which delegates the call to <see cref="DoImport(_3S.CoDeSys.Core.Objects.IStructuredView4, _3S.CoDeSys.Core.Objects.ISVNode, _3S.CoDeSys.Core.Objects.ISVObjectStreamEntry[], _3S.CoDeSys.ObjectCommands.INativeImportProgressReporter)"/>.
        /// </summary>
        /// <param name="rootNode">Root node of the tree where the import begins.</param>
        /// <param name="fileNames">Collection of files to import.</param>
        /// <param name="filterEntries">Filter function to check which objects should be imported.</param>
        /// <param name="reporter">Used to report about the import process.</param>
        /// <returns>
        /// <see cref="_3S.CoDeSys.ObjectCommands.NativeXmlImportResult.Success"/>
        /// if the import was successful.
        /// </returns>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown when the <paramref name="rootNode"/>'s <see cref="_3S.CoDeSys.Core.Objects.ISVNode.StructuredView"/>
        /// is not of type <see cref="_3S.CoDeSys.Core.Objects.IStructuredView4"/>.
        /// </exception>
        public _3S.ElreVia.ObjectCommands.NativeXmlImportResult Import(_3S.ElreVia.Core.Objects.ISVNode rootNode, System.Collections.Generic.IEnumerable<string> fileNames, _3S.ElreVia.ObjectCommands.EntryFilter filterEntries, _3S.ElreVia.ObjectCommands.INativeImportProgressReporter reporter)
        {
            _3S.ElreVia.Core.Objects.IStructuredView4 structuredView = rootNode.StructuredView as _3S.ElreVia.Core.Objects.IStructuredView4;
            if (structuredView == null)
            {
                throw new System.InvalidOperationException("StructuredView is not IStructuredView4");
            }

            _3S.ElreVia.Core.Objects.ISVObjectStreamEntry[] entries = ReadEntries(rootNode.ProjectHandle, fileNames);
            // The filter receives whatever ReadEntries returned, which is null after an abort, a
            // null file name or a missing dummy view.
            _3S.ElreVia.Core.Objects.ISVObjectStreamEntry[] filteredEntries = filterEntries(entries);
            
            // A null or empty filter result counts as Success and nothing is pasted.
            if (filteredEntries != null && filteredEntries.Length > 0)
            {
                return DoImport(structuredView, rootNode, filteredEntries, reporter);
            }
            else
            {
                return _3S.ElreVia.ObjectCommands.NativeXmlImportResult.Success;
            }
        }

        /// <summary>
        /// Internal <see cref="System.Collections.Generic.IEnumerable{T}"/> variant
        /// for <see cref="ReadEntries(int, System.Collections.Generic.ICollection{string})"/>.
        /// </summary>
        /// <param name="nProjectHandle">Handle of a CoDeSys project.</param>
        /// <param name="fileNames">Collection of files to import.</param>
        /// <returns>The read entries.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Hungarian notation used by interface.")]
        internal static _3S.ElreVia.Core.Objects.ISVObjectStreamEntry[] ReadEntries(int nProjectHandle, System.Collections.Generic.IEnumerable<string> fileNames)
        {
            // ReadEntries needs fileNames.Count for the progress task. A collection is passed
            // through as is, and any other sequence is copied once into a list so it is enumerated
            // only once.
            return ReadEntries(nProjectHandle, fileNames as System.Collections.Generic.ICollection<string> ?? new System.Collections.Generic.List<string>(fileNames));
        }

        /// <summary>
        /// Does the actual import and takes the actual location of the object provided as the first parameter (<paramref name="structuredView"/>) into account.
        /// </summary>
        /// <param name="structuredView">The structured view where the node to be imported has to be pasted</param>
        /// <param name="rootNode">The root node as the base location for the pasting</param>
        /// <param name="entries">The entries which have to be imported</param>
        /// <param name="reporter">Used to report about the import process.</param>
        /// <returns>The result of the import operation.</returns>
        internal static _3S.ElreVia.ObjectCommands.NativeXmlImportResult DoImport(_3S.ElreVia.Core.Objects.IStructuredView4 structuredView, _3S.ElreVia.Core.Objects.ISVNode rootNode, _3S.ElreVia.Core.Objects.ISVObjectStreamEntry[] entries, _3S.ElreVia.ObjectCommands.INativeImportProgressReporter reporter)
        {
            // Without a view nothing is pasted and Success is returned.
            if (structuredView == null)
            {
                return _3S.ElreVia.ObjectCommands.NativeXmlImportResult.Success;
            }

            if (reporter == null)
            {
                reporter = new ProgressReporter();
            }

            bool errorOccured = false;
            // This is set only through skipCallback, and only when the skip event names at least
            // one object. The caller's reporter still receives every skip event.
            bool objectsWereSkipped = false;

            // Create a new paste skip eventhandler which calls the callback provided by the user and sets the "objectsWereSkipped" variable if objects were skipped
            _3S.ElreVia.Core.Objects.StructuredViewPasteSkipEventHandler skipCallback
            = (sender, e) => { if (e.ObjectNames.Length > 0) { objectsWereSkipped = true; } reporter.HandleSkip(sender, e); };

            // Save project last change, if the project was changed by the import, a rebuild is needed
            System.DateTime lastChange = _3S.ElreVia.Core.SystemInstances.ObjectMgr.GetLastChange(_3S.ElreVia.Core.SystemInstances.Engine.Projects.PrimaryProject.Handle);

            // The stream comes from the target view, while ReadEntries built the entries through
            // the dummy view. Entries are added in the order they were read.
            _3S.ElreVia.Core.Objects.ISVObjectStream stream = structuredView.CreateObjectStream();

            foreach (_3S.ElreVia.Core.Objects.ISVObjectStreamEntry entry in entries)
            {
                stream.AddEntry(entry);
            }

            // We use an temporary file here
            string fileName = System.IO.Path.GetTempFileName();

            // The operation cannot be aborted once the paste starts. NextTask announces 2 steps;
            // the IStructuredView5 path reports one step and the file path reports two.
            _3S.ElreVia.Core.IProgressCallback callback = _3S.ElreVia.Core.SystemInstances.Engine.StartLengthyOperation();
            callback.Abortable = false;
            string taskName = "Importing";
            callback.NextTask(taskName, 2, string.Empty);
            try
            {
                // With IStructuredView5 the stream is pasted directly. Otherwise it goes through
                // the temporary file: it is written with the compact XML archive writer and read
                // back with the matching reader, so both identifiers have to stay paired.
                var structuredViewv5 = structuredView as _3S.ElreVia.Core.Objects.IStructuredView5;
                if (structuredViewv5 != null)
                {
                    callback.TaskProgress(string.Empty);
                    structuredViewv5.PasteFromStream(rootNode, stream, reporter.HandleProgress, reporter.HandleConflict, skipCallback);
                }
                else
                {
                    using (System.IO.FileStream fs = System.IO.File.Create(fileName))
                    {
                        callback.TaskProgress(string.Empty);
                        stream.Write(fs, Evsatro.Utilities.CodesysGuids.GUID_COMPACTXMLARCHIVEWRITER, null);
                        fs.Flush();
                    }

                    // The write stream is closed by its using block before the file is reopened.
                    // The reader then sees the complete archive and the file is not locked.
                    using (System.IO.FileStream fs = System.IO.File.OpenRead(fileName))
                    {
                        callback.TaskProgress(string.Empty);
                        structuredView.PasteFromStream(rootNode, fs, Evsatro.Utilities.CodesysGuids.GUID_COMPACTXMLARCHIVEREADER, reporter.HandleProgress, reporter.HandleConflict, skipCallback);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // The error is logged under the Export/Import category and then rethrown, so the
                // caller still receives the exception.
                _3S.ElreVia.Core.SystemInstances.MessageStorage.AddMessage(ExportImportMessageCategory.Singleton, new ImportErrorMessage(ex));
                errorOccured = true;
                throw;
            }
            finally
            {
                // GetTempFileName has already created an empty file before the try, so it is
                // deleted here on both paths, including the IStructuredView5 path that never
                // writes to it. Finish closes the progress display even when the paste throws.
                System.IO.File.Delete(fileName);
                callback.Finish();
            }

            if (errorOccured)
            {
                return _3S.ElreVia.ObjectCommands.NativeXmlImportResult.IoError;
            }

            // Skipped objects take precedence over a project change. A partial import that
            // modified the project reports ObjectsSkipped, not NeedRebuild.
            if (objectsWereSkipped)
            {
                return _3S.ElreVia.ObjectCommands.NativeXmlImportResult.ObjectsSkipped;
            }

            // This compares against the primary project's timestamp taken before the paste. Any
            // change by the import means a rebuild is needed, and no change means Success.
            if (_3S.ElreVia.Core.SystemInstances.ObjectMgr.GetLastChange(_3S.ElreVia.Core.SystemInstances.Engine.Projects.PrimaryProject.Handle) != lastChange)
            {
                return _3S.ElreVia.ObjectCommands.NativeXmlImportResult.NeedRebuild;
            }

            return _3S.ElreVia.ObjectCommands.NativeXmlImportResult.Success;
        }

        /// <summary>
        /// Internal <see cref="System.Collections.Generic.ICollection{T}"/> variant
        /// for <see cref="ReadEntries(int, System.Collections.Generic.IEnumerable{string})"/>.
        /// </summary>
        /// <param name="nProjectHandle">Handle of a CoDeSys project.</param>
        /// <param name="fileNames">Collection of files to import.</param>
        /// <returns>The read entries.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Hungarian notation used by interface.")]
        internal static _3S.ElreVia.Core.Objects.ISVObjectStreamEntry[] ReadEntries(int nProjectHandle, System.Collections.Generic.ICollection<string> fileNames)
        {
            // Get the structured view for export import
            _3S.ElreVia.Core.Objects.IStructuredView4 structuredView = _3S.ElreVia.Core.SystemInstances.ObjectMgr.GetStructuredView(nProjectHandle, Evsatro.Utilities.CodesysGuids.GUID_DUMMYSTRUCTUREDVIEW) as _3S.ElreVia.Core.Objects.IStructuredView4;
            // Callers treat null as "nothing to import", not as an error.
            if (structuredView == null)
            {
                return null;
            }

            System.Collections.Generic.List<_3S.ElreVia.Core.Objects.ISVObjectStreamEntry> entries = new System.Collections.Generic.List<_3S.ElreVia.Core.Objects.ISVObjectStreamEntry>();

            // Parse the files, convert them to ISVObjectStreamEntries
            _3S.ElreVia.Core.IProgressCallback callback = _3S.ElreVia.Core.SystemInstances.Engine.StartLengthyOperation();
            // This reading phase can be aborted, unlike the paste in DoImport.
            callback.Abortable = true;
            string taskName = "Reading import files...";
            string unitName = "file(s)";
            // The task length is the number of files, and progress advances once per file.
            callback.NextTask(taskName, fileNames.Count, unitName);
            try
            {
                foreach (string fileName in fileNames)
                {
                    callback.TaskProgress(fileName);
                    // An abort or a null file name discards the entries already read from earlier
                    // files, and null is returned instead of a partial array.
                    if (callback.Aborting || fileName == null)
                    {
                        return null;
                    }

                    // Open a xml reader for that file
                    using (var xreader = new System.Xml.XmlTextReader(new System.IO.StreamReader(fileName)))
                    {
                        // With no resolver, external DTDs and entities referenced by the file are
                        // not loaded.
                        xreader.XmlResolver = null;
                        // Every StructuredView element in the file is read as its own stream,
                        // wherever it sits in the document. Entries from all files are collected
                        // into one list in file order.
                        while (xreader.Read())
                        {
                            // Check for a structured view element
                            if (xreader.NodeType == System.Xml.XmlNodeType.Element && xreader.Name == "StructuredView")
                            {
                                // Create a temporaty file name for the structured view stream
                                string objFileName = System.IO.Path.GetTempFileName();

                                // Copy the structured view element into this file
                                using (var xtextwriter = new System.Xml.XmlTextWriter(objFileName, null))
                                {
                                    // The element goes into its own temporary file so the object
                                    // stream reader gets a standalone document.
                                    UpdateRedundancyConfiguration.DumpInnerXml(xtextwriter, xreader);
                                }

                                // Try to read a structured view stream using the native format
                                _3S.ElreVia.Core.Objects.ISVObjectStream objStream = null;
                                // The compact XML archive format is tried first.
                                try
                                {
                                    using (System.IO.FileStream fs = System.IO.File.OpenRead(objFileName))
                                    {
                                        objStream = structuredView.CreateObjectStream();
                                        objStream.Read(fs, Evsatro.Utilities.CodesysGuids.GUID_COMPACTXMLARCHIVEREADER);
                                    }
                                }
                                catch
                                {
                                    // If not succeeded, try to read an xml archive stream
                                    using (System.IO.FileStream fs = System.IO.File.OpenRead(objFileName))
                                    {
                                        objStream = structuredView.CreateObjectStream();
                                        objStream.Read(fs, Evsatro.Utilities.CodesysGuids.GUID_XMLARCHIVEREADER);
                                    }
                                }
                                finally
                                {
                                    if (objFileName != null)
                                    {
                                        // Delete temporary file
                                        System.IO.File.Delete(objFileName);
                                    }
                                }

                                if (objStream != null)
                                {
                                    // Read the entries and add it to the list of filtered entries
                                    for (int i = 0; i < objStream.EntryCount; i++)
                                    {
                                        // Entries are kept in stream order. For example, two files
                                        // with 3 and 2 entries give an array of 5: the first
                                        // file's 3, then the second's 2.
                                        entries.Add(objStream.GetEntry(i));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                callback.Finish();
            }

            // This can be an empty array when no file contained a StructuredView element.
            return entries.ToArray();
        }
    }
}
