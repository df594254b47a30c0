/*
 * Supplies the list of external file objects from the primary project that belong to a given
 * device, for the online file sync. UpdateFileInformation scans every external file object and
 * drops those without a usable file. It keeps files whose parent is the device itself, or whose
 * parent is an application whose topmost ancestor is the device. Each kept file is wrapped in a
 * SyncOnlineFile that receives this provider, the device GUID and, in the application case, the
 * application GUID. The transfer members do no work: the prepare methods return true,
 * CleanUpTransfer is empty, and both stream getters return null.
 */
using System;
using System.Collections.Generic;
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
    [TypeGuid("{F8536AD8-7569-45F6-999D-14BD77C18DC2}")]
    public class SyncOnlineFileProvider : ISyncOnlineFileProvider2, ISyncOnlineFileProvider
    {    
        /// <summary>
        /// Holds the same GUID string as the TypeGuid attribute on this class.
        /// </summary>
        internal static Guid PROVIDER_GUID = new Guid("{F8536AD8-7569-45F6-999D-14BD77C18DC2}"); 
        
        public string Name
        {
            get
            {
                return APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "SyncFileProvider");
            }
        }
        
        public bool IsUpToDate(Guid guidDeviceObject) 
        {
            // Always false for any device GUID.
            return false;
        }
        
        public IList<ISyncOnlineFile> UpdateFileInformation(Guid guidDeviceObject) 
        {
            // The list is returned even when nothing matches, so callers get an empty list rather
            // than null when the device GUID is empty, there is no primary project, or no object
            // qualifies.
            LList<ISyncOnlineFile> lstFiles = new LList<ISyncOnlineFile>();
            
            if((guidDeviceObject != Guid.Empty) && (APEnvironment.Engine.Projects.PrimaryProject != null))
            {
                IList<IObject> lstExternalFileObjects = APEnvironment.ObjectMgrUtilities.GetAllObjects(APEnvironment.Engine.Projects.PrimaryProject.Handle, typeof(IExternalFileObject));
                
                if((lstExternalFileObjects != null) && (lstExternalFileObjects.Count > 0))
                {
                    //handle every object
                    foreach(IObject obj in lstExternalFileObjects)
                    {
                        IExternalFileObject ifoExternal = null;
                        SyncOnlineFile soFile = null;
                        
                        // Objects that are not IExternalFileObject leave ifoExternal null and are
                        // skipped by the next check.
                        if(obj is IExternalFileObject)
                        {
                            ifoExternal = obj as IExternalFileObject;
                        }
                        if(ifoExternal != null && ifoExternal.FileReference != null)
                        {   //only existing files or not embedded 
                            // An embedded file is kept only if a file exists at its edit path; a
                            // non-embedded file passes this test without a file check.
                            if(!ifoExternal.FileReference.Embedded || AuthFile.Exists(ifoExternal.FileReference.GetEditPath()))
                            {   //Path should not be empty!
                                // Only non-embedded files need a non-empty absolute path, because
                                // the SyncOnlineFile constructor falls back to the edit path just
                                // for embedded files.
                                if(ifoExternal.FileReference.Embedded || !string.IsNullOrEmpty(ifoExternal.FileReference.GetAbsolutePath(true)))
                                {
                                    //check if EFO is responsible for calling device object
                                    if(ifoExternal.MetaObject.ParentObjectGuid == guidDeviceObject)
                                    {
                                        // Application GUID is Guid.Empty here, so the created
                                        // entry keeps an empty RtsFilePath and its given timing.
                                        soFile = new SyncOnlineFile(this, ifoExternal, guidDeviceObject, Guid.Empty, SyncOnlineFileTiming.BeforeApplication);
                                    }
                                    else if(ifoExternal.MetaObject.ParentObjectGuid != Guid.Empty)
                                    {
                                        //get parent application or CFC editor, which is child of the application
                                        IMetaObjectStub moStub = APEnvironment.ObjectMgr.GetMetaObjectStub(ifoExternal.MetaObject.ProjectHandle, ifoExternal.MetaObject.ParentObjectGuid);

                                        // A direct parent of any type other than an application
                                        // leaves soFile null, so the file is not listed.
                                        if(typeof(IApplicationObject).IsAssignableFrom(moStub.ObjectType))
                                        {
                                            //find parent device object
                                            while(moStub.ParentObjectGuid != Guid.Empty)
                                            {
                                                // Climbs to the object without a parent; e.g. device
                                                // D, application A under D and file F under A: F's
                                                // parent A passes the type check and the walk ends
                                                // at D, which matches guidDeviceObject.
                                                moStub = APEnvironment.ObjectMgr.GetMetaObjectStub(moStub.ProjectHandle, moStub.ParentObjectGuid);
                                            }

                                            if(moStub.ObjectGuid == guidDeviceObject)
                                            {
                                                //the same handling for application
                                                soFile = new SyncOnlineFile(this, ifoExternal, guidDeviceObject, ifoExternal.MetaObject.ParentObjectGuid, SyncOnlineFileTiming.BeforeApplication);
                                            }
                                        }
                                    }

                                    // soFile stays null when neither the direct-child branch nor
                                    // the application branch matched the device.
                                    if(soFile != null)
                                    {
                                        lstFiles.Add(soFile);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
            return lstFiles;
        }
        
        public bool PrepareTransfer(Guid guidDeviceObject, Guid guidApplication, SyncOnlineFileTiming timing) 
        {
            // Always reports success without preparing anything.
            return true;
        }
        
        public void CleanUpTransfer(Guid guidDeviceObject, Guid guidApplication) 
        {
        }
        
       	public System.IO.FileStream GetFileStream(Guid guidDeviceObject, Guid guidApplication, string stFileName, object tag) 
        {
            // Always null, whatever file name or tag is given.
            return null;
        }

        // ISyncOnlineFileProvider2
        public bool IsVisible
        {
            // Always true.
            get { return true; }
        }

        public System.IO.Stream GetStream(Guid guidDeviceObject, Guid guidApplication, string stFileName, object tag)
        {
            // Always null, like GetFileStream.
            return null;
        }

        public bool PrepareTransfer(Guid guidDeviceObject, Guid guidApplication, SyncOnlineFileTiming timing, bool bIsOnlineChange)
        {
            // Ignores bIsOnlineChange and always returns true, matching the four-argument-less
            // overload.
            return true;
        }
    }
}
