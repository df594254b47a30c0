using System;
using System.Linq;

using PELTELOR.ElreVia.Core.Online;

namespace PELTELOR.ElreVia.VisualObject.SyncDownload
{
    /// <summary>
    /// Simple wrapper for an output file.
    /// </summary>
    internal sealed class SyncVisuFile : ISyncOnlineFile2
    {
        #region fields ...

        /// <summary>
        /// The provider.
        /// </summary>
        private ISyncOnlineFileProvider _provider;

        /// <summary>
        /// The device object ID.
        /// </summary>
        private Guid _gdDevice = Guid.Empty;

        /// <summary>
        /// The application ID.
        /// </summary>
        private Guid _gdApplication = Guid.Empty;

        /// <summary>
        /// The version number of the RTS.
        /// </summary>
        private Version _version;

        /// <summary>
        /// Gets the original file name.
        /// </summary>
        private string _stTargetFilename;

        /// <summary>
        /// Gets the local file name.
        /// </summary>
        private string _stLocalFilename;

        /// <summary>
        /// <b>TRUE</b>, if the targets client hash has been up to date before the download is executed.
        /// </summary>
        private bool _bAlreadyUpToDate;

        #endregion //fields ...


        #region constructor ...

        /// <summary>
        /// Initializes a new instance of the SyncVisuFile class.
        /// </summary>
        /// <param name="provider">The corresponding file provider.</param>
        /// <param name="gdDevice">The device object ID.</param>
        /// <param name="gdApplication">The application ID.</param>
        /// <param name="version">The version number of the RTS</param>
        /// <param name="stTargetFilename">The target file name.</param>
        /// <param name="stLocalFilename">The local file name.</param>
        internal SyncVisuFile(ISyncOnlineFileProvider provider, Guid gdDevice, Guid gdApplication, Version version, string stTargetFilename, string stLocalFilename)
        {
            // Instances are created only by the provider's UpdateFileInformation, once per
            // prepared temporary file, so each file carries the device, application and RTS
            // version of that one transfer.
            _provider = provider;
            _gdDevice = gdDevice;
            _gdApplication = gdApplication;
            _version = version;
            _stTargetFilename = stTargetFilename;
            _stLocalFilename = stLocalFilename;
        }

        #endregion //constructor ...


        #region IOnlineFile implementation ...

        /// <summary>
        /// Gets the <see cref="ISyncOnlineFileProvider"/> instance the file is bound to.
        /// </summary>
        public ISyncOnlineFileProvider Provider
        {
            get { return _provider; }
        }

        /// <summary>
        /// Gets the file name (without path).
        /// </summary>
        public string Name
        {
            // The target name decides the file name on the controller; the local temporary file
            // name travels separately through Tag.
            get { return _stTargetFilename; }
        }

        /// <summary>
        /// Gets the name of the RTS file that handles the download.
        /// </summary>
        public string RtsFileName
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets a descriptive string of what the file currently contains.
        /// </summary>
        public string Description
        {
            get { return Strings.DownloadVisuFiles_SyncFileDescription; }
        }

        /// <summary>
        /// Gets the path to be used for accessing the file on the RTS's file system.
        /// </summary>
        public string RtsFilePath
        {
            // All visualization files go to the fixed "$visu$" location on the runtime system,
            // whatever the target file name is.
            get { return "$visu$"; }
        }

        /// <summary>
        /// Gets the path to be used for accessing the file on the host's file system.
        /// </summary>
        public string HostFilePath
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the device object that contains the implementation object from which the output file was generated.
        /// </summary>
        public Guid DeviceObject
        {
            get { return _gdDevice; }
        }

        /// <summary>
        /// Gets the application object that contains the implementation object from which the output file was generated.
        /// </summary>
        public Guid Application
        {
            get { return _gdApplication; }
        }

        /// <summary>
        /// Gets a value indicating whether the current file is a purely dynamic stream.
        /// </summary>
        public bool IsDynamicStream
        {
            // Reported as a dynamic stream, so the content comes from GetStream on the provider
            // and HostFilePath is left empty.
            get { return true; }
        }

        /// <summary>
        /// Gets when to use this file.
        /// </summary>
        public SyncOnlineFileTiming Timing
        {
            get { return SyncOnlineFileTiming.DependingOnFileExists; }
        }

        /// <summary>
        /// Gets an optional tag that can optionally be set by a provider. This is to be used during implementation of
        /// <see cref="ISyncOnlineFileProvider.PrepareTransfer( Guid, Guid, SyncOnlineFileTiming )"/> to avoid redetermining the same information in <see cref="ISyncOnlineFileProvider.GetStream"/>.
        /// </summary>
        public object Tag
        {
            // The provider's GetStream reads the local temporary file from this tag; if it is not
            // a string, GetStream returns null and the transfer is aborted.
            get { return _stLocalFilename; }
        }

        #endregion //IOnlineFile implementation ...


        #region ISyncOnlineFile2 implementation ...

        /// <summary>
        /// Gets a value indicating whether the RTS legacy host path has to be used. This flag is used to upload HMI
        /// files to the RTS before firmware version 3.5.8.0. After that version, the host path is extended with
        /// the application name to avoid conflicts. This requires an additional mechanism for deleting the HMI folders
        /// after removing an application from an RTS.
        /// </summary>
        public bool UseLegacyHostPath
        {
            get
            {
                // Compares the RTS version from the device description with the fixed threshold
                // version; a null version compares as lower, so the legacy path is used then.
                return _version < DownloadTransferHelper.RTS_VERSION_3580;
            }
        }

        /// <summary>
        /// Gets the legacy host path for backward compatibility if <see cref="UseLegacyHostPath"/> returns <b>TRUE</b>.
        /// </summary>
        public string LegacyHostPath
        {
            get
            {
                // Mirrors UseLegacyHostPath with the operands swapped: "visu" is returned exactly
                // when the RTS is older than the threshold, otherwise an empty string.
                return DownloadTransferHelper.RTS_VERSION_3580 <= _version ? string.Empty : "visu";
            }
        }
        
        /// <summary>
        /// Gets or sets the flag whether the visualization client file on the target matches the CRC on the host.
        /// </summary>
        public bool AlreadyUpToDate
        {
            get { return _bAlreadyUpToDate; }
            // Set from outside during the transfer; CleanUpTransfer reads it to decide whether
            // clients need to be told to reload.
            set { _bAlreadyUpToDate = value; }
        }

        #endregion ISyncOnlineFile2 implementation ...
    }
}
