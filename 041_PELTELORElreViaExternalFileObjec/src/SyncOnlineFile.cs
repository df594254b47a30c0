/*
 * Builds the description of one external file for the device sync, with every value fixed once in
 * the constructor. The host path comes from the file reference's absolute path. For an embedded
 * file with no absolute path, it comes from the edit path instead. That path is split into a file
 * name and a directory. When the application GUID names an object in the primary project, the
 * runtime path becomes that object's name and the timing is forced to BeforeApplication. The
 * properties only return the stored values, and IsDynamicStream stays false.
 */
using System;
using System.IO;

using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Application;
using PELTELOR.ElreVia.Core.Online;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.ApplicationObject;

namespace PELTELOR.ElreVia.ExternalFileObject
{
    public class SyncOnlineFile : ISyncOnlineFile
    {
        ISyncOnlineFileProvider _provider = null;
        string _stName = string.Empty;
        /// <summary>
        /// Empty unless the file is embedded, has no absolute path and has a relative path set.
        /// </summary>
        string _stRtsFileName = string.Empty;
        string _stDescription = string.Empty;
        /// <summary>
        /// Filled only by the application branch of the constructor; files attached directly to a
        /// device keep it empty.
        /// </summary>
        string _stRtsPath = string.Empty;
        string _stHostPath = string.Empty;
        Guid _guidDevice = Guid.Empty;
        Guid _guidApplication = Guid.Empty;
        bool _bIsDynamicStream = false;
        SyncOnlineFileTiming _timing = SyncOnlineFileTiming.BeforeApplication;

        /// <summary>
        /// fileObject.FileReference and fileObject.MetaObject are dereferenced without a null
        /// check, so callers must pass objects where both are set.
        /// </summary>
        public SyncOnlineFile(ISyncOnlineFileProvider provider, IExternalFileObject fileObject, Guid guidDevice, Guid guidApplication, SyncOnlineFileTiming timing)
        {
            string stPath = fileObject.FileReference.GetAbsolutePath(true);

            // A non-embedded reference with no absolute path keeps stPath exactly as
            // GetAbsolutePath returned it, and Name and HostFilePath are derived from that.
            if(string.IsNullOrEmpty(stPath))
            {
                if(fileObject.FileReference.Embedded)
                {   //use temporary path
                    stPath = fileObject.FileReference.GetEditPath();
                    if(!string.IsNullOrEmpty(fileObject.FileReference.RelativePath))
                    {   //normal path is also set, so use the only one as download file name!
                        // Only the file name of the relative path is used, e.g. RelativePath
                        // "sub\data.bin" gives RtsFileName "data.bin".
                        _stRtsFileName = Path.GetFileName(fileObject.FileReference.RelativePath);
                    }
                }
            }

            _provider = provider;
            // For stPath "C:\proj\files\data.bin", Name becomes "data.bin" and HostFilePath
            // becomes "C:\proj\files".
            _stName = Path.GetFileName(stPath);
            _stHostPath = Path.GetDirectoryName(stPath);
            _guidDevice = guidDevice;
            _guidApplication = guidApplication;
            _timing = timing;
            _stRtsPath = string.Empty;
            // The localized "SyncFileObject" text is followed by ": " and the object's name.
            _stDescription = APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "SyncFileObject") + ": " + fileObject.MetaObject.Name;

            //special handling for applications
            if(guidApplication != Guid.Empty && APEnvironment.Engine.Projects.PrimaryProject != null && APEnvironment.ObjectMgr.ExistsObject(APEnvironment.Engine.Projects.PrimaryProject.Handle, guidApplication))
            {
                // ExistsObject is checked first in the condition, so the stub lookup only runs for
                // a GUID that exists in the primary project.
                string stAppName = APEnvironment.ObjectMgr.GetMetaObjectStub(APEnvironment.Engine.Projects.PrimaryProject.Handle, guidApplication).Name;

                _stRtsPath = stAppName;
                // Overrides whatever timing the caller passed, so application files always report
                // BeforeApplication.
                _timing = SyncOnlineFileTiming.BeforeApplication;
            }
        }

        #region ISyncOnlineFile Member

        public ISyncOnlineFileProvider Provider
        {
            get { return  _provider; }
        }

        public string Name
        {
            get { return _stName; }
        }

        public string RtsFileName
        {
            get { return _stRtsFileName; }
        }

        public string Description
        {
            get { return _stDescription; }
        }

        public string RtsFilePath
        {
            get { return _stRtsPath; }
        }

        public string HostFilePath
        {
            get { return _stHostPath; }
        }

        public Guid DeviceObject
        {
            get { return _guidDevice; }
        }

        public Guid Application
        {
            get { return _guidApplication; }
        }

        public bool IsDynamicStream
        {
            get { return _bIsDynamicStream; }
        }

        public SyncOnlineFileTiming Timing
        {
            get { return _timing; }
        }

        public object Tag
        {
            // Always null, so no per-file data is handed back to the provider through this object.
            get { return null; }
        }

        #endregion
    }
}
