using System;
using System.Collections.Generic;
using System.IO;

using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Online;
using PELTELOR.ElreVia.Core.Components;

using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.VisualObject.SyncDownload
{
    /// <summary>
    /// The visualization download provider for the new dynamic download feature Code Generation Online.
    /// </summary>
    [TypeGuid( "{D15EA80E-C894-452E-BEAA-EE6A633444EA}" )]
    internal sealed class SyncVisuDownloadProvider : ISyncOnlineFileProvider2, IVisuDownloadProcessor
    {
        #region inner types ...

        /// <summary>
        /// Prepared download stream. This file has to be cleared after the download has finished.
        /// </summary>
        [System.Diagnostics.DebuggerDisplay( "Method: {_stTemporaryFile} -> {_stTargetFile}" )]
        private class TemporaryFile
        {
            /// <summary>
            /// The name of the file that contains the download data.
            /// </summary>
            private string _stTemporaryFile;

            /// <summary>
            /// The target file name.
            /// </summary>
            private string _stTargetFile;

            /// <summary>
            /// Initializes a new TemporaryFile instance.
            /// </summary>
            /// <param name="stTemporaryFile">The temporary file name.</param>
            /// <param name="stTargetFile">The target file name.</param>
            internal TemporaryFile( string stTemporaryFile, string stTargetFile )
            {
                // Pairs the host temporary file with the name it gets on the controller;
                // CleanUpTransfer deletes the temporary file later.
                _stTemporaryFile = stTemporaryFile;
                _stTargetFile = stTargetFile;
            }

            /// <summary>
            /// Gets the file name of the temporary file.
            /// </summary>
            internal string TempFile
            {
                get { return _stTemporaryFile; }
            }

            /// <summary>
            /// Gets the target file name.
            /// </summary>
            internal string TargetFile
            {
                get { return _stTargetFile; }
            }
        }

        #endregion inner types ...


        #region fields ...

        /// <summary>
        /// The application related to the calculated download data.
        /// </summary>
        private Guid _guidApplication;

        /// <summary>
        /// A list of prepared files with their temp file name and their target file name.
        /// </summary>
        private List<TemporaryFile> _lstTemporaryFiles;

        /// <summary>
        /// The flag changes the clean up callback. The issue is that the device objects are already removed when this
        /// method is called from a download to a deleted device object. Therefore a button click on login would be
        /// required to invalidate the client data. For online change this cleanup is not a problem because the device
        /// object is still logged in.
        /// </summary>
        private bool _bIsOnlineChange;

        /// <summary>
        /// The files handed out for the current transfer.
        /// </summary>
        private LList<ISyncOnlineFile> _syncOnlineFiles;

        /// <summary>
        /// The name of the visualization application.
        /// </summary>
        private string _stApplicationName;

        #endregion fields ...


        #region public properties ...

        #region ISyncOnlineFileProvider implementation ...
        
        /// <summary>
        /// Gets the name of the provider.
        /// </summary>
        public string Name
        {
            get { return Strings.VisuDownload_SyncProviderName; }
        }

        /// <summary>
        /// Called to determine if the target of the specified device object is up to date.
        /// </summary>
        /// <param name="guidDeviceObject">The device object.</param>
        /// <returns>
        /// <b>TRUE</b> if the device is up to date.
        /// </returns>
        /// <remarks>
        /// If all providers declare their device to be up-to-date, then the code generation for compilation is bypassed.
        /// Since this is not communicating with the target it should be noted that the provider should determine different server flags
        /// across logins as they will need to recompile. This means that at the end of a session/when the device is logged out, a reserved
        /// server bit is set that forces a recompile on next login.
        /// </remarks>
        public bool IsUpToDate( Guid guidDeviceObject )
        {
            // boot applications need to re-download visu data when toggling the visualization for testing purpose
            return false;
        }

        /// <summary>
        /// Used to determine the file(s) to download when code changes are downloaded.
        /// </summary>
        /// <param name="guidDeviceObject">The device object.</param>
        /// <returns>
        /// A list of files to download to the device, or <b>null</b> if the provider does not generate code changes.
        /// </returns>
        /// <remarks>
        /// An empty list indicates that no files need to be transferred without this provider disabling incremental compilation directly at the
        /// time of a code change.
        /// </remarks>
        public IList<ISyncOnlineFile> UpdateFileInformation( Guid guidDeviceObject )
        {
            // begin visu RTS version dependent
            Version rtsVersion = DownloadTransferHelper.GetRtsVersionFromDevdesc( guidDeviceObject );
            // Older runtimes get no files from this provider, because null tells the caller that
            // no code-change files are generated.
            if ( DownloadTransferHelper.RTS_VERSION_3580 <= rtsVersion )
            {
                // An empty application ID means PrepareTransfer has not run yet, so there is
                // nothing to hand out.
                Guid gdApplication = Guid.Empty;
                if ( !gdApplication.Equals( _guidApplication )
                    && null != _lstTemporaryFiles
                    && 0 < _lstTemporaryFiles.Count )
                {
                    // The list is rebuilt on every call and kept in a field so CleanUpTransfer can
                    // check the same file objects for their up-to-date state.
                    _syncOnlineFiles = new LList<ISyncOnlineFile>();
                    foreach ( TemporaryFile tempFile in _lstTemporaryFiles )
                    {
                        // The temporary file name goes in as the local name, which becomes the Tag
                        // that GetStream opens later.
                        _syncOnlineFiles.Add( new SyncVisuFile( this, guidDeviceObject, _guidApplication, rtsVersion, tempFile.TargetFile, tempFile.TempFile ) );
                    }
                    return _syncOnlineFiles;
                }
            }
            // end visu RTS version dependent

            return null;
        }

        /// <summary>
        /// Called before the download starts.
        /// 
        /// This function is useful to prepare some data before the files are downloaded and to obtain important
        /// information if the provider needs to download anything at all.
        /// </summary>
        /// <param name="guidDeviceObject">The device to which the code is downloaded.</param>
        /// <param name="guidApplication">The application the code belongs to.</param>
        /// <param name="timing">The time the sync provider is called on.</param>
        /// <returns>
        /// <b>TRUE</b>, if the provider needs to download its files, otherwise <b>FALSE</b>.
        /// </returns>
        public bool PrepareTransfer( Guid guidDeviceObject, Guid guidApplication, SyncOnlineFileTiming timing )
        {
            // Stored before the version check so UpdateFileInformation sees the application even
            // when no files are generated.
            _guidApplication = guidApplication;

            // begin visu RTS version dependent
            Version rtsVersion = DownloadTransferHelper.GetRtsVersionFromDevdesc( guidDeviceObject );
            IProject project = APEnvironment.Engine.Projects.PrimaryProject;
            // Files are generated only for a runtime at or above the threshold version and only
            // while a primary project is open.
            if ( DownloadTransferHelper.RTS_VERSION_3580 <= rtsVersion
                && null != project )
            {
                int iProject = project.Handle;
                List<IObject> lstVisuMgr = APEnvironment.ObjectManagerUtilities.GetAllObjects( iProject, typeof( IVisualManagerObject ), guidApplication );
                // Generation runs only when the application holds exactly one visualization
                // manager; with none or several, nothing is prepared.
                if ( 1 == lstVisuMgr.Count
                    && lstVisuMgr[ 0 ] is VisualManagerObject )
                {
                    VisualManagerObject visuMgrObj = ( VisualManagerObject ) lstVisuMgr[ 0 ];

                    // visu application can be null, if there is a visu manager but not yet clients are configured
                    _stApplicationName = visuMgrObj.ApplicationName;

                    // Download calls back into ProcessStream on this instance for each client
                    // file, filling the temporary file list.
                    using ( VisuDownload visuDownload = new VisuDownload( visuMgrObj, false ) )
                    {
                        visuDownload.Download( this );
                    }
                }
            }
            // end visu RTS version dependent

            return true; // we always do have files for the download
        }

        /// <summary>
        /// Called after the download operation.
        /// </summary>
        /// <param name="guidDeviceObject">The device to which the code is downloaded.</param>
        /// <param name="guidApplication">The application the code belongs to.</param>
        public void CleanUpTransfer( Guid guidDeviceObject, Guid guidApplication )
        {
            // Temporary files are deleted first and the list is cleared, so a later
            // UpdateFileInformation hands out nothing until the next PrepareTransfer.
            if ( null != _lstTemporaryFiles )
            {
                foreach ( TemporaryFile tempFile in _lstTemporaryFiles )
                {
                    string stTempFile = tempFile.TempFile;
                    if ( !string.IsNullOrEmpty( stTempFile ) )
                    {
                        try
                        {
                            // A file that cannot be deleted is skipped silently so the remaining
                            // files are still removed.
                            AuthFile.Delete( stTempFile );
                        }
                        catch
                        {
                        }
                    }
                }

                _lstTemporaryFiles = null;
            }

            // Clients are told to reload only after an online change, because after a plain
            // download the device object may already be gone.
            if ( _bIsOnlineChange
                && null != _syncOnlineFiles
                && !string.IsNullOrEmpty( _stApplicationName ) )
            {
                int iCount = _syncOnlineFiles.Count;
                int iIndex = 0;
                bool bUpdating = false;

                // Stops at the first file whose target content was not already up to date; files
                // not implementing ISyncOnlineFile2 do not count as changed.
                while ( !bUpdating && iIndex < iCount )
                {
                    ISyncOnlineFile2 file2 = _syncOnlineFiles[ iIndex ] as ISyncOnlineFile2;
                    if ( null != file2 )
                    {
                        bUpdating = !file2.AlreadyUpToDate;
                    }
                    if ( !bUpdating )
                    {
                        iIndex++;
                    }
                }

                if ( bUpdating )
                {
                    // The invalidate message can only be sent over a live connection, so a
                    // disconnected or unknown device is skipped.
                    IOnlineDevice3 device = APEnvironment.OnlineMgr.GetOnlineDevice( guidDeviceObject ) as IOnlineDevice3;
                    if ( null != device
                        && device.IsConnected )
                    {
                        VisuDownload.SendInvalidateClients( device, _stApplicationName );
                    }
                }
            }
        }

        #endregion ISyncOnlineFileProvider implementation ...


        #region IFileProvider implementation ...

        /// <summary>
        /// Called before every file transfer to retrieve the file's stream.
        /// </summary>
        /// <param name="guidDeviceObject">The device to which the file will be transferred. This could be Guid.Empty if transfer to a closed device is done (only implementations of IClosedDeviceFileProvider may handle those transfers).</param>
        /// <param name="guidApplication">The application the file belongs to. This could be Guid.Empty if no specific application is used.</param>
        /// <param name="stFileName">The file name.</param>
        /// <param name="tag">A custom object that may be specified to identify the file.</param>
        /// <returns>
        /// The stream of the file to be transferred. You should return a <b>FileStream</b>.
        /// If a stream cannot be provided, <b>null</b> is returned and the transfer aborted.
        /// </returns>
        public FileStream GetFileStream( Guid guidDeviceObject, Guid guidApplication, string stFileName, object tag )
        {
            // Always null; streams are served through GetStream instead.
            return null;
        }

        #endregion IFileProvider implementation ...
        

        #region IFileProvider2 implementation ...
        
        /// <summary>
        /// Gets a value indicating whether the provider's files appear externally visible on the target's filesystem.
        /// </summary>
        public bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Called before every file transfer to retrieve the file's stream.
        /// </summary>
        /// <param name="guidDeviceObject">The device to which the file will be transferred. This could be Guid.Empty if transfer to a closed device is done (only implementations of IClosedDeviceFileProvider may handle those transfers).</param>
        /// <param name="guidApplication">The application the file belongs to. This could be Guid.Empty if no specific application is used.</param>
        /// <param name="stFileName">The file name.</param>
        /// <param name="tag">A custom object that may be specified to identify the file.</param>
        /// <returns>
        /// The stream of the file to be transferred. Supports any Stream implementation.
        /// If a stream cannot be provided, <b>null</b> is returned and the transfer aborted.
        /// </returns>
        public Stream GetStream( Guid guidDeviceObject, Guid guidApplication, string stFileName, object tag )
        {
            string stLocalFile = tag as string;
            if ( null == stLocalFile )
            {
                // A tag that is not a string gives no stream, which makes the caller abort the
                // transfer.
                return null;
            }
            return new AuthFileStream( stLocalFile, FileMode.Open, FileAccess.Read );
        }
        
        #endregion IFileProvider2 implementation ...
        
        #region ISyncOnlineFileProvider2 implementation ...
        
        /// <summary>
        /// Called before the download starts.
        /// This function is useful to prepare some data before the files are downloaded and to obtain important information if the provider needs to download anything at all.
        /// </summary>
        /// <param name="guidDeviceObject">The device to which the code is downloaded.</param>
        /// <param name="guidApplication">The application the code belongs to.</param>
        /// <param name="timing">The time the sync provider is called on.</param>
        /// <param name="bIsOnlineChange">Flag whether online change is executed.</param>
        /// <returns><b>TRUE</b>, if the provider needs to download its files, otherwise <b>FALSE</b>.</returns>
        public bool PrepareTransfer( Guid guidDeviceObject, Guid guidApplication, SyncOnlineFileTiming timing, bool bIsOnlineChange )
        {
            // Set before the shared overload runs so CleanUpTransfer knows whether this transfer
            // was an online change.
            _bIsOnlineChange = bIsOnlineChange;
            return PrepareTransfer( guidDeviceObject, guidApplication, timing );
        }

        #endregion ISyncOnlineFileProvider2 implementation ...

        #endregion public properties ...


        #region IVisuDownloadProcessor implementation ...

        /// <summary>
        /// Processes a client file stream.
        /// </summary>
        /// <param name="cb">The progress call back method.</param>
        /// <param name="downloadStream">The input stream of data to process.</param>
        /// <param name="stLocalFileName">The local file name.</param>
        /// <param name="stTargetFileName">The user defined target file name.</param>
        /// <param name="bAborted">The flag for aborted transfer. This is a return value. This will be set to <b>TRUE</b>, if an error occurs.</param>
        /// <returns>
        /// <b>TRUE</b>, if the file was processed successfully.
        /// </returns>
        public bool ProcessStream( IProgressCallback cb, Stream downloadStream, string stLocalFileName, string stTargetFileName, out bool bAborted )
        {
            bAborted = false;

            // The list is created on demand because CleanUpTransfer sets it back to null after
            // every transfer.
            if ( null == _lstTemporaryFiles )
            {
                _lstTemporaryFiles = new List<TemporaryFile>();
            }
            
            // create temp file
            string stTempFile = Path.GetTempFileName();
            using ( AuthFileStream tempStream = new AuthFileStream( stTempFile, FileMode.Create, FileAccess.Write ) )
            {
                // The incoming stream is copied into a temporary file so it can be reopened later
                // through GetStream after the generator has finished.
                downloadStream.CopyTo( tempStream );
            }

            // Each processed stream adds one entry; CleanUpTransfer deletes all of them after the
            // transfer.
            _lstTemporaryFiles.Add( new TemporaryFile( stTempFile, stTargetFileName ) );

            return true;
        }

        #endregion IVisuDownloadProcessor implementation ...
    }
}
