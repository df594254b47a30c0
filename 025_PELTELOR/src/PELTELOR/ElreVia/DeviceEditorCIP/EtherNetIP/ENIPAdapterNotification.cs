/*
 * Keeps the parameter data of EtherNetIP local adapters and their local IO modules in step with
 * the project, and adds adapter errors to the compile log. OnAllSystemInstancesAvailable wires
 * everything up: it subscribes to object-added, device-updated and before-compile events. It also
 * creates a shared static device buffer of local adapters. Every handler first consults that
 * buffer. The buffer holds only devices that have an EtherNetIP adapter parent connector, so the
 * handlers skip their work when the buffer is empty. For added or updated devices, the matching
 * model (LocalAdapterModel or LocalModuleModel) loads data from the device connector and saves it
 * back. The device is then committed through the object manager.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing.Design;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceEditorCIP;
using _3S.ElreVia.DeviceEditorCIP.LocalAdapter;

namespace _3S.ElreVia.DeviceEditorCIP.EtherNetIP
{
    /// <summary>
    /// Notifacation class for EtherNetIP Adapter; 
    /// Handles device updates and compile events
    /// </summary>
    [TypeGuid("{072C7E9D-CCF9-4A49-AD16-E9C8FF24EC39}")]
    [SystemInterface("PELTELOR.CoDeSys.DeviceEditorCIP.EtherNetIP.IENIPAdapterNotification")]
    public class ENIPAdapterNotification : IENIPAdapterNotification, ISystemInstanceRequiresInitialization
    {
        /// <summary>
        /// Buffer for ENIP scanners
        /// </summary>
        private static IDeviceManagerBuffer enipAdapterBuffer;

        /// <summary>
        /// Holds the most recently constructed instance, because the constructor overwrites it.
        /// </summary>
        public static ENIPAdapterNotification Instance;

        /// <summary>
        /// Initializes a new instance of the <see cref="ENIPAdapterNotification"/> class.
        /// </summary>
        public ENIPAdapterNotification()
            : base()
        {
            Instance = this;
        }

        /// <summary>
        /// Registers the ObjectAdded- and DeviceUpdated event of the ObjectManager and APEnvironment
        /// </summary>
        public void OnAllSystemInstancesAvailable()
        {
            APEnvironment.ObjectMgr.ObjectAdded += new ObjectEventHandler(OnObjectAdded);
            // The buffer tracks only devices that IsLocalAdapter accepts. OnObjectAdded,
            // OnDeviceUpdated, OnBeforeCompile and ScannerBuffer all read this same static buffer.
            enipAdapterBuffer = APEnvironment.DeviceMgr.CreateDeviceBuffer(delegate(IDeviceManagerInfo deviceInfo)
            {
                return IsLocalAdapter(deviceInfo);
            });
            APEnvironment.DeviceMgr.DeviceUpdated += new DeviceEventHandler(OnDeviceUpdated);
            APEnvironment.LanguageModelMgr.BeforeCompile += new CompileEventHandler(OnBeforeCompile);
        }

        /// <summary>
        /// Add the error message in the compile log message
        /// </summary>
        private void OnBeforeCompile(object sender, CompileEventArgs e)
        {
            // The cast yields null for any CompileEventArgs that is not a BeforeCompileEventArgs,
            // and the check below then skips adding messages.
            BeforeCompileEventArgs beforeCompileArgs = e as BeforeCompileEventArgs;
            // Narrows the buffered adapters to those belonging to the application being compiled,
            // so other applications' adapters add no messages.
            List<Guid> lstENIPGuids = CIPHelper.GetDevicesByApplication(enipAdapterBuffer, e.ApplicationGuid);
            //Show error only while the application is compiling
            if (lstENIPGuids.Count > 0 && APEnvironment.Engine.Projects.PrimaryProject != null && beforeCompileArgs != null)
            {
                foreach (Guid adapterguid in lstENIPGuids)
                {
                    // The connector is looked up in the primary project, so adapters are checked
                    // only there.
                    IConnector connector = LocalAdapterHelper.GetLocalAdapterConnector(APEnvironment.Engine.Projects.PrimaryProject.Handle, adapterguid);
                    if (connector != null)
                    {
                        LocalAdapterModel locAdapterModel = new LocalAdapterModel();
                        // A fresh model is loaded for every adapter on every compile, so the
                        // reported errors reflect the current connector data rather than any
                        // cached state.
                        locAdapterModel.LoadData(connector);
                        locAdapterModel.GetErrors().ForEach(msg => beforeCompileArgs.AddMessage(msg));
                    }
                }
            }
        }

        /// <summary>
        /// Handles adding of an adapter or local IO module
        /// and initializes its parameter data
        /// </summary>
        private void OnObjectAdded(object sender, ObjectEventArgs e)
        {
            bool isModified = false;
            // Returns before any object lookup when the project holds no local adapter.
            if (enipAdapterBuffer.DeviceGuids.Count == 0)
            {
                return;
            }
            IMetaObjectStub metaObjStub = APEnvironment.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
            if (typeof(IDeviceObject).IsAssignableFrom(metaObjStub.ObjectType))
            {
                
                // An adapter gets its parameters seeded from its EDS data (LoadEDSData). An added
                // local IO module instead reloads and rewrites its current data (LoadData).
                if (EtherNetIPHelper.IsDeviceTypeOf(metaObjStub, (int)SupportedProtocol.EtherNetIP_Adapter))
                {
                    IMetaObject metaObject = null;
                    try
                    {
                        // Opens the object for writing. The finally block below hands it back
                        // through SetObject whenever it is still open for modification, including
                        // when an exception occurs before isModified is set to true.
                        metaObject = APEnvironment.ObjectMgr.GetObjectToModify(metaObjStub.ProjectHandle, metaObjStub.ObjectGuid);
                        if (metaObject != null)
                        {
                            IDeviceObject deviceObject = CIPHelper.GetDeviceObject(metaObject);
                            if (deviceObject != null)
                            {
                                IConnector LocalAdConnector = EtherNetIPHelper.GetLocalAdapterConnector(deviceObject);
                                LocalAdapterModel adapterData = new LocalAdapterModel();
                                adapterData.LoadEDSData(LocalAdConnector);
                                // Writing the loaded model back onto the same connector is what
                                // stores the initial parameter set on the new device.
                                adapterData.SaveData(LocalAdConnector);
                                isModified = true;
                            }
                        }
                    }
                    finally
                    {
                        if (metaObject != null && metaObject.IsToModify)
                        {
                            // Passes isModified, which is false if the connector update did not
                            // complete.
                            APEnvironment.ObjectMgr.SetObject(metaObject, isModified, null);
                        }
                    }
                }
                else if (EtherNetIPHelper.IsDeviceTypeOf(metaObjStub, (int)SupportedProtocol.Local_IO))
                {
                    IMetaObject metaObject = null;
                    try
                    {
                        metaObject = APEnvironment.ObjectMgr.GetObjectToModify(metaObjStub.ProjectHandle, metaObjStub.ObjectGuid);
                        if (metaObject != null)
                        {
                            IDeviceObject deviceObject = CIPHelper.GetDeviceObject(metaObject);
                            if (deviceObject != null)
                            {
                                //Update Local IO ParameterSet 
                                IConnector localIOConnector = EtherNetIPHelper.GetLocalModuleConnector(deviceObject);
                                LocalModuleModel localIO = new LocalModuleModel();
                                localIO.LoadData(localIOConnector);
                                localIO.SaveData(localIOConnector);

                                isModified = true;
                            }
                        }
                    }
                    finally
                    {
                        if (metaObject != null && metaObject.IsToModify)
                        {
                            APEnvironment.ObjectMgr.SetObject(metaObject, isModified, null);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Update ENIP adapter parameter while adding/deleting EDSs
        /// </summary>
        private void OnDeviceUpdated(object sender, DeviceEventArgs e)
        {
            bool isModified = false;
            // Same early exit as OnObjectAdded when no local adapter is buffered.
            if (enipAdapterBuffer.DeviceGuids.Count == 0)
            {
                return;
            }
            IMetaObjectStub metaObjStub = APEnvironment.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
            if (typeof(IDeviceObject).IsAssignableFrom(metaObjStub.ObjectType))
            {
                if (EtherNetIPHelper.IsDeviceTypeOf(metaObjStub, (int)SupportedProtocol.EtherNetIP_Adapter))
                {
                    IMetaObject metaObject = null;
                    // Declared outside the try so that the modules can still be updated after the
                    // adapter object has been handed back in the finally block.
                    LocalAdapterModel adapterModel = null;
                    try
                    {
                        metaObject = APEnvironment.ObjectMgr.GetObjectToModify(metaObjStub.ProjectHandle, metaObjStub.ObjectGuid);
                        if (metaObject != null)
                        {
                            IDeviceObject deviceObject = CIPHelper.GetDeviceObject(metaObject);
                            if (deviceObject != null)
                            {
                                //Update ENIP Adapter ParameterSet 
                                IConnector LocalAdConnector = EtherNetIPHelper.GetLocalAdapterConnector(deviceObject);
                                adapterModel = new LocalAdapterModel();
                                // Unlike OnObjectAdded, this branch reloads the adapter's existing
                                // data with LoadData rather than the EDS data.
                                adapterModel.LoadData(LocalAdConnector);
                                adapterModel.SaveData(LocalAdConnector);

                                isModified = true;
                            }
                        }
                    }
                    finally
                    {
                        if (metaObject != null && metaObject.IsToModify)
                        {
                            APEnvironment.ObjectMgr.SetObject(metaObject, isModified, null);
                        }
                    }

                    // Runs only if the adapter model was created, meaning the adapter's device
                    // object was found.
                    if (adapterModel != null)
                    {
                        foreach (LocalModuleModel ioModule in adapterModel.GetModules())
                        {
                            if (ioModule.Connector != null)
                            {
                                //Update clone to avoid recursive device update
                                IDeviceObject deviceObject = (ioModule.Connector.GetDeviceObject().MetaObject.Clone() as IMetaObject).Object as IDeviceObject;
                                ioModule.SaveData(ioModule.Connector);
                                DeviceObjectHelper.CommitOnChange(deviceObject, ioModule.Connector.GetDeviceObject());
                            }
                        }
                    }
                }
                else if (EtherNetIPHelper.IsDeviceTypeOf(metaObjStub, (int)SupportedProtocol.Local_IO))
                {
                    // The local IO branch opens the object only for reading. Changes are written
                    // through the connector and then passed to CommitOnChange, instead of going
                    // through GetObjectToModify/SetObject.
                    IMetaObject metaObject = APEnvironment.ObjectMgr.GetObjectToRead(metaObjStub.ProjectHandle, metaObjStub.ObjectGuid);
                    if (metaObject != null)
                    {
                        IDeviceObject deviceObject = CIPHelper.GetDeviceObject(metaObject);

                        // The as-cast gives null when the connector is not an IConnector10, and
                        // the module is then left untouched.
                        IConnector10 localIOConnector = EtherNetIPHelper.GetLocalModuleConnector(deviceObject) as IConnector10;
                        if (localIOConnector != null && deviceObject != null)
                        {
                            //Update clone to avoid recursive device update
                            IDeviceObject deviceObject1 = (deviceObject.MetaObject.Clone() as IMetaObject).Object as IDeviceObject;
                            LocalModuleModel localIO = new LocalModuleModel();
                            localIO.LoadData(localIOConnector);
                            localIO.SaveData(localIOConnector);
                            DeviceObjectHelper.CommitOnChange(deviceObject1, deviceObject);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Return device buffer
        /// </summary>
        internal static IDeviceManagerBuffer ScannerBuffer
        {
            // Stays null until OnAllSystemInstancesAvailable has created the buffer.
            get { return enipAdapterBuffer; }
        }
        /// <summary>
        /// Determins whether the given device is local adapter or not
        /// </summary>
        private bool IsLocalAdapter(IDeviceManagerInfo deviceInfo)
        {
            // A device counts as a local adapter when it has at least one connector for the
            // EtherNetIP adapter protocol in the parent role.
            return deviceInfo.FindConnectors((int)SupportedProtocol.EtherNetIP_Adapter, ConnectorRole.Parent).Count > 0;
        }
    }
}
