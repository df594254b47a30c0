/*
 * Computes EtherCAT sizing constants for the primary project and keeps each EtherCAT master's task
 * in line with the master's settings. GetLanguageModel runs only when the application references
 * an IoDrvEtherCAT library. It calls CalcAllData, which gets master devices from getMasters and
 * walks each master's module tree. That walk adds up slaves, SDO counts and FMMU input/output byte
 * lengths into instance fields, which are then written as a VAR_GLOBAL CONSTANT block inside an
 * XML language model. CheckTaskconfig visits every master device and either switches a master
 * parameter to TRUE or, through CheckTaskForMaster, creates or corrects a cyclic task named after
 * the master, with its cycle time and an EtherCAT_Task POU.
 */
#region NameSpaces

using System;
using System.Collections;
using System.Text;
using System.Xml;
using System.IO;

using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.LibManObject;
using _3S.ElreVia.ApplicationObject;
using _3S.ElreVia.TaskConfig;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;

using Evsatro.CYTATRO;
using CodeBase.Extensions;

#endregion

namespace _3S.ElreVia.Ethercat
{
    #region class ETCGlobalVariable
    /// <summary>
    /// The language model is built from the primary project's state at call time; the instance
    /// fields hold only the application guid, the cycle-time override and the results of the latest
    /// CalcAllData run.
    /// </summary>
    [TypeGuid("{b48d2db0-281f-40ee-94bb-1ef05f96a5a1}")]
    public class ETCGlobalVariable : ILanguageModelProvider
    {
        #region abtract class TypeGuids

        /// <summary>
        /// Holds the type guids of task and task configuration objects and creates fresh instances
        /// through the component manager; CheckTaskForMaster casts the results to ITaskObject and
        /// ITaskConfigObject before adding them to the project.
        /// </summary>
        public abstract class TypeGuids
        {
            public static readonly Guid TASKOBJECT = new Guid("{98A2708A-9B18-4f31-82ED-A1465B24FA2D}");
            public static readonly Guid TASKCONFIGOBJECT = new Guid("{AE1DE277-A207-4a28-9EFB-456C06BD52F3}");

            public static object CreateObject(Guid typeguid)
            {
                return ComponentManager.Singleton.CreateInstance<object>(typeguid);
            }
        }

        #endregion

        #region private member

        /// <summary>
        /// Application whose referenced libraries and compile context GetLanguageModel uses; it
        /// stays Guid.Empty when the parameterless constructor is used.
        /// </summary>
        private Guid _applicationguid;

        /// <summary>
        /// Results of the latest CalcAllData run, written out by GetLanguageModel; each is reset to
        /// 0 when that run starts.
        /// </summary>
        private int _iMasters;
        private int _iDevCounter;
        private int _iSDOCounter;
        private int _iInputBytes;
        private int _iOutputBytes;

        /// <summary>
        /// Cycle time override set by the two-argument CheckTaskconfig; while it is empty,
        /// CheckTaskForMaster reads the cycle time from the master connector. Once set it stays in
        /// effect for later calls, since nothing here clears it.
        /// </summary>
        private string _stCycleTime = string.Empty;

        #endregion

        #region ctor

        /// <summary>
        /// Binds the provider to one application, used for library lookup and compile context in
        /// GetLanguageModel.
        /// </summary>
        public ETCGlobalVariable(Guid applicationguid)
        {
            this._applicationguid = applicationguid;
        }

        /// <summary>
        /// CheckTaskconfig does not use the application guid, so this form is enough for task
        /// checks.
        /// </summary>
        public ETCGlobalVariable()
        {
        }

        #endregion

        #region Methods


        /// <summary>
        /// Collects the master device objects of the primary project, either from the notification
        /// buffer or by scanning the project, and returns them as an array.
        /// </summary>
        private IMetaObject[] getMasters()
        {
            ArrayList alMasters = new ArrayList();

            int handle = AP.Deps.Engine.Projects.PrimaryProject.Handle;

            if (handle >= 0)
            {
                // When the notification buffer exists, its device guids are taken as the masters
                // directly and the project scan below is skipped.
                if (ETCNotification.MasterBuffer != null)
                {
                    foreach (Guid guid in ETCNotification.MasterBuffer.DeviceGuids)
                    {
                        IMetaObject metaDevice = AP.Deps.ObjectMgr.GetObjectToRead(handle, guid);

                        alMasters.Add(metaDevice);
                    }
                }
                else
                {
                    #region Nomal way to read out objects

                    // Scans every object of the project; each visible application object serves as
                    // a starting point for finding the device that hosts it.
                    Guid[] deviceGuids = (Guid[])AP.Deps.ObjectMgr.GetAllObjects(handle);

                    foreach (Guid deviceGuid in deviceGuids)
                    {
                        IMetaObjectStub metaStub = AP.Deps.ObjectMgr.GetMetaObjectStub(handle, deviceGuid);

                        if (typeof(IApplicationObject).IsAssignableFrom(metaStub.ObjectType))
                        {
                            if (!typeof(IHiddenObject).IsAssignableFrom(metaStub.ObjectType))
                            {
                                IMetaObjectStub applicationDev = null;

                                // Climbs the parent chain to the first visible device; the climb
                                // stops at the root (empty parent guid) and leaves applicationDev
                                // null when no visible device lies above the application.
                                while (metaStub.ParentObjectGuid != Guid.Empty)
                                {
                                    metaStub = AP.Deps.ObjectMgr.GetMetaObjectStub(handle, metaStub.ParentObjectGuid);
                                    if (typeof(IDeviceObject).IsAssignableFrom(metaStub.ObjectType))
                                    {
                                        if (!typeof(IHiddenObject).IsAssignableFrom(metaStub.ObjectType))
                                        {
                                            applicationDev = metaStub;
                                            break;
                                        }
                                    }
                                }

                                if (applicationDev != null)
                                {
                                    IMetaObject metaDevice = null;
                                    // Masters are picked among the direct children of that device
                                    // by comparing their device identification type with the
                                    // master type.
                                    foreach (Guid subguid in applicationDev.SubObjectGuids)
                                    {
                                        metaDevice = AP.Deps.ObjectMgr.GetObjectToRead(handle, subguid);
                                        if (typeof(IDeviceObject).IsAssignableFrom(metaDevice.Object.GetType()))
                                        {
                                            if (((IDeviceObject)metaDevice.Object).DeviceIdentification.Type == ETCConstants.MASTER_TYPE)
                                            {
                                                alMasters.Add(metaDevice);
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                    #endregion
                }
            }

            // Returns null rather than an empty array when nothing was found, so callers must
            // check for null, as CalcAllData does.
            if (alMasters.Count > 0)
            {
                IMetaObject[] metaObjects = new IMetaObject[alMasters.Count];

                for (int i = 0; i < alMasters.Count; i++)
                {
                    metaObjects[i] = (IMetaObject)alMasters[i];
                }

                return metaObjects;
            }

            return null;
        }

        /// <summary>
        /// Counts the SDO entries a slave needs: PDO entries in both directions when PDO assignment
        /// or configuration is on, plus the slave's own SDO count parameter. Example with
        /// configuration on: one RX PDO with 3 mapped entries gives 1 + 3 + 2 = 6, plus 2 for the
        /// direction = 8; one TX PDO with 2 entries gives 5 + 2 = 7; an SDO count parameter of 4
        /// brings the result to 19.
        /// </summary>
        private int getNumberSDOFromSlave(IConnector con)
        {
            int iRetval = 0;
            bool bFound;
            bool bPDOAssign = false;
            bool bPDOConfig = false;

            #region calc PDO's
            // PDO entries count only when PDO assignment or PDO configuration is enabled; a
            // missing or unparsable flag stays false.
            if (con.HostParameterSet.Contains(ETCConstants.ETC_PDOASSIGN))
            {
                bool.TryParse(con.HostParameterSet.GetParameter(ETCConstants.ETC_PDOASSIGN).Value, out bPDOAssign);
            }

            if (con.HostParameterSet.Contains(ETCConstants.ETC_PDOCONFIG))
            {
                bool.TryParse(con.HostParameterSet.GetParameter(ETCConstants.ETC_PDOCONFIG).Value, out bPDOConfig);
            }

            if (bPDOAssign || bPDOConfig)
            {
                int iIndex = 0;
                int iAddIndex = 0;
                int iSMValue = -1;

                bFound = false;

                // RX PDO parameters sit at ids ETC_RXPDO_ENTRIES plus a multiple of
                // ETX_RXPDO_INCREMENT; the loop walks them until the first id that is absent.
                while (con.HostParameterSet.Contains(ETCConstants.ETC_RXPDO_ENTRIES + iAddIndex))
                {
                    IParameter parAddr = con.HostParameterSet.GetParameter(ETCConstants.ETC_RXPDO_ENTRIES + iAddIndex);

                    if (parAddr != null)
                    {
                        #region calc SDO entries

                        int.TryParse(parAddr.SubElements[ETCConstants.ETC_PARAMETER_PDO_SM].Value, out iSMValue);

                        if (iSMValue != -1)
                        {
                            bFound = true;
                            ++iRetval;

                            // With PDO configuration on, each PDO also counts its mapped entries,
                            // found at consecutive ids from base plus offset plus 2 up to the
                            // first gap, and 2 more. Example: entries at +2, +3 and +4 give
                            // iFinalIndex 3, so this PDO adds 1 + 3 + 2 = 6.
                            if (bPDOConfig)
                            {
                                //reinit helper vars
                                int iFinalIndex = 0;

                                while (con.HostParameterSet.Contains(ETCConstants.ETC_RXPDO_ENTRIES + iAddIndex + 2 + iFinalIndex))
                                {
                                    iFinalIndex++;
                                }
                                iRetval = iRetval + iFinalIndex+2;
                            }
                        }
                        #endregion

                    }
                    iAddIndex += (int)ETCConstants.ETX_RXPDO_INCREMENT;
                    iIndex++;
                }

                // Two more are added once for the RX direction when at least one RX PDO was
                // counted.
                if (bFound == true)
                {
                    iRetval = iRetval + 2;
                }

                #region read out each input pdo

                //reinit helper vars
                iAddIndex = 0;
                // The same count is repeated for TX PDOs; iAddIndex and bFound are reset so the RX
                // results do not carry over.
                iIndex = 0;
                bFound = false;

                while (con.HostParameterSet.Contains(ETCConstants.ETC_TXPDO_ENTRIES + iAddIndex))
                {
                    IParameter parAddr = con.HostParameterSet.GetParameter(ETCConstants.ETC_TXPDO_ENTRIES + iAddIndex);

                    if (parAddr != null)
                    {
                        #region calc SDO entries

                        int.TryParse(parAddr.SubElements[ETCConstants.ETC_PARAMETER_PDO_SM].Value, out iSMValue);

                        if (iSMValue != -1)
                        {
                            bFound = true;
                            ++iRetval;

                            if (bPDOConfig)
                            {
                                //reinit helper vars
                                int iFinalIndex = 0;

                                while (con.HostParameterSet.Contains(ETCConstants.ETC_TXPDO_ENTRIES + iAddIndex + 2 + iFinalIndex))
                                {
                                    iFinalIndex++;
                                }
                                iRetval = iRetval + iFinalIndex+2;
                            }
                        }
                        #endregion

                    }
                    iAddIndex += (int)ETCConstants.ETX_RXPDO_INCREMENT;
                    iIndex++;
                }

                // Two more are added once for the TX direction when at least one TX PDO was
                // counted.
                if (bFound == true)
                {
                    iRetval = iRetval + 2;
                }

                #endregion
            }

            #endregion

            #region calc SDO's from master
            // Adds the slave's SDO count parameter; an empty or unparsable value adds 0, and any
            // exception while reading it is swallowed, so it also adds 0.
            if (con.HostParameterSet.Contains(ETCConstants.ETC_NUMBER_OF_SDO_ADDRESS))
            {
                int result = 0;
                try
                {
                    string stValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_NUMBER_OF_SDO_ADDRESS).Value;
                    if (stValue != null && stValue != string.Empty)
                    {
                        int.TryParse(stValue, out result);
                    }
                }
                catch
                {
                }

                iRetval += result;
            }
            #endregion

            return iRetval;
        }


        /// <summary>
        /// The FMMU count is the value of the parameter at ETC_FMMUPARAADR itself, and the FMMU
        /// descriptions follow at ETC_FMMUPARAADR + 1 up to + count. A null connector, a missing
        /// parameter, an empty value or unparsable text all give 0.
        /// </summary>
        private int GetNumberofFMMUs(IConnector con)
        {
            if (con == null)
            {
                return 0;
            }

            if (!con.HostParameterSet.Contains(ETCConstants.ETC_FMMUPARAADR))
            {
                return 0;
            }

            string numberofMMUsC = con.HostParameterSet.GetParameter(ETCConstants.ETC_FMMUPARAADR).Value;
            if (numberofMMUsC.Length == 0)
            {
                return 0;
            }

            int numberofMMUsI = 0;
            int.TryParse(numberofMMUsC, out numberofMMUsI);

            return numberofMMUsI;
        }


        /// <summary>
        /// Adds up the lengths of the slave's FMMUs whose access byte has bit 0x01 set (for inputs)
        /// or bit 0x02 set (for outputs); an FMMU with both bits counts in both sums. Example: FMMU
        /// 1 access 1 length 8, FMMU 2 access 2 length 4, FMMU 3 access 3 length 2 give 10 input
        /// bytes and 6 output bytes.
        /// </summary>
        private int getBytesFromSlave(IConnector con, bool bInputs)
        {
            IConverterFromIEC converter = AP.Deps.LanguageModelMgr.GetConverterFromIEC();


            int iRetval = 0;
            byte iMMUAccess;

            int numberofMMUs = GetNumberofFMMUs(con);

            for (uint i = 1; i <= numberofMMUs; i++)
            {
                // A missing FMMU parameter within the counted range is skipped rather than ending
                // the loop.
                IParameter parAddr = con.HostParameterSet.GetParameter(ETCConstants.ETC_FMMUPARAADR + i);

                if (parAddr != null)
                {
                    // Access and length text are converted with the IEC converter; each length is
                    // read as a 16-bit unsigned value before it is added.
                    ConvertHelper.ConvertToByte(converter, parAddr.SubElements[ETCConstants.ETC_PARAMETER_MMU_ACCESS].Value, out iMMUAccess);

                    if (bInputs)
                    {
                        if ((iMMUAccess & 0x01) != 0x00)
                        {
                            string value = parAddr.SubElements[ETCConstants.ETC_PARAMETER_MMU_LENGTH].Value;

                            ushort length;
                            ConvertHelper.ConvertToUInt16(converter, value, out length);

                            iRetval += length;
                        }
                    }
                    else
                    {
                        if ((iMMUAccess & 0x02) != 0x00)
                        {
                            string value = parAddr.SubElements[ETCConstants.ETC_PARAMETER_MMU_LENGTH].Value;

                            ushort length;
                            ConvertHelper.ConvertToUInt16(converter, value, out length);

                            iRetval += length;
                        }
                    }
                }

            }

            return iRetval;
        }

        /// <summary>
        /// Fills the master, slave, SDO and byte counters by walking every slave under every master
        /// found by getMasters; GetLanguageModel calls it right before writing these values.
        /// </summary>
        private void CalcAllData()
        {
            int iDev = 0;
            int iSDO = 0;
            int iInputBytes = 0;
            int iOutputBytes = 0;

            // Fields are cleared first, so when no master exists all counters stay 0, and
            // GetLanguageModel later raises the slave count to 1.
            _iMasters = 0;
            _iDevCounter = 0;
            _iSDOCounter = 0;
            _iInputBytes = 0;
            _iOutputBytes = 0;

            IMetaObject[] metaobjDevs = getMasters();

            if (metaobjDevs != null)
            {
                _iMasters = metaobjDevs.Length;

                int handle = AP.Deps.Engine.Projects.PrimaryProject.Handle;

                // The local counters are not reset between masters, so they keep running totals
                // over all masters, and the comparisons at the end of each pass leave the fields
                // holding those totals.
                for (int i = 0; i < metaobjDevs.Length; i++)
                {
                    IDeviceObject device = (IDeviceObject)metaobjDevs[i].Object;
                    if (device != null)
                    {
                        //count How many slaves in the project to set _NUMBER_OF_SLAVES
                        bool useLogicalRW = false;

                        IConnector masterConnector = null;
                        // If several connectors carry the logical read/write flag, the last one
                        // found becomes the master connector and supplies the flag.
                        foreach (IConnector con in device.Connectors)
                        {
                            if (con.HostParameterSet.Contains(ETCConstants.ETC_MASTER_USELRW))
                            {
                                bool.TryParse(con.HostParameterSet.GetParameter(ETCConstants.ETC_MASTER_USELRW).Value, out useLogicalRW);
                                masterConnector = con;
                            }
                        }

                        if (masterConnector != null)
                        {
                            IIoModuleIterator iterator = (masterConnector as IConnector5).CreateModuleIterator();
                            if (iterator.MoveToFirstChild())
                            {
                                int depth = 1;
                                // Depth-first walk: descend to a child when one exists, otherwise
                                // move to the next sibling, climbing to parents while none is
                                // left. depth counts levels below the master connector, so the
                                // walk ends once it climbs back to that level. Example: slaves A
                                // and B, with A holding module C, are visited as A (depth 1), C
                                // (2), back to A (1), B, then the master (0), where the walk
                                // stops.
                                do
                                {
                                    if (iterator.Current.IsConnector)
                                    {
                                        IConnector subConn = iterator.Current.CreateEditorHelper().GetConnector(false);
                                        // Only connectors of slave module type count, and only
                                        // when they carry a product code parameter whose value is
                                        // not the text "0".
                                        if (subConn.ModuleType == ETCConstants.SLAVE_TYPE)
                                        {
                                            if (subConn.HostParameterSet.Contains(ETCConstants.ETC_PRODUCTCODESLAVE))
                                            {
                                                string stValue = subConn.HostParameterSet.GetParameter(ETCConstants.ETC_PRODUCTCODESLAVE).Value;
                                                if (stValue != "0")
                                                {
                                                    iDev++;
                                                    iSDO = iSDO + getNumberSDOFromSlave(subConn);
                                                    iInputBytes += getBytesFromSlave(subConn, true);
                                                    iOutputBytes += getBytesFromSlave(subConn, false);
                                                    // With logical read/write, the running input and
                                                    // output totals are both raised to the larger of the
                                                    // two after each slave. Example: totals of 10 in and
                                                    // 6 out become 10 and 10.
                                                    if (useLogicalRW)
                                                    {
                                                        if (iInputBytes > iOutputBytes)
                                                        {
                                                            iOutputBytes = iInputBytes;
                                                        }
                                                        else
                                                        {
                                                            iInputBytes = iOutputBytes;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    if (iterator.MoveToFirstChild())
                                    {
                                        depth++;
                                    }
                                    else
                                    {
                                        while (!iterator.MoveToNextSibling() && depth > 0)
                                        {
                                            iterator.MoveToParent();
                                            depth--;
                                        }
                                    }
                                } while (depth > 0);
                            }
                        }
                    }

                    if (iDev > _iDevCounter)
                        _iDevCounter = iDev;
                    if (iSDO > _iSDOCounter)
                        _iSDOCounter = iSDO;
                    if (iInputBytes > _iInputBytes)
                        _iInputBytes = iInputBytes;
                    if (iOutputBytes > _iOutputBytes)
                        _iOutputBytes = iOutputBytes;
                }
            }
        }

        /// <summary>
        /// Finds the task configuration of the application that belongs to the master's parent
        /// device, reporting that application's guid through ApplicationGuid; returns null when the
        /// master has no parent or no task configuration is found.
        /// </summary>
        private IMetaObject GetTaskConfig(IDeviceObject masterdevice, out Guid ApplicationGuid)
        {
            ApplicationGuid = Guid.Empty;

            int handle = AP.Deps.Engine.Projects.PrimaryProject.Handle;

            if (masterdevice != null &&
                masterdevice.MetaObject.ParentObjectGuid != Guid.Empty)
            {
                IMetaObject metaDeviceContainer = AP.Deps.ObjectMgr.GetObjectToRead(handle, masterdevice.MetaObject.ParentObjectGuid);

                if (metaDeviceContainer != null)
                {
                    Guid ioApplicationGuid = Guid.Empty;
                    // When the container's driver info names an IO application, only that
                    // application qualifies; otherwise any application under the container does.
                    if (metaDeviceContainer.Object is IDeviceObject2)
                    {
                        IDriverInfo5 di = (metaDeviceContainer.Object as IDeviceObject2).DriverInfo as IDriverInfo5;
                        if (di != null)
                        {
                            ioApplicationGuid = di.IoApplication;
                        }
                    }

                    #region search applications in deviceobject
                    // Applications are searched two levels below the container: first its
                    // sub-objects, then their sub-objects.
                    foreach (Guid appGuid in metaDeviceContainer.SubObjectGuids)
                    {
                        IMetaObject metaApplicationDirectory = AP.Deps.ObjectMgr.GetObjectToRead(handle, appGuid);

                        if (metaApplicationDirectory != null)
                        {
                            #region search for applications objects
                            foreach (Guid subguid in metaApplicationDirectory.SubObjectGuids)
                            {
                                IMetaObject metaApplication = AP.Deps.ObjectMgr.GetObjectToRead(handle, subguid);
                                if (metaApplication != null)
                                {
                                    if (typeof(IApplicationObject).IsAssignableFrom(metaApplication.Object.GetType()))
                                    {
                                        if ((subguid == ioApplicationGuid) || (ioApplicationGuid == Guid.Empty))
                                        {
                                            // ApplicationGuid is set before the task configuration
                                            // search, so a caller that gets null back can still
                                            // learn which application lacks a task configuration
                                            // and create one there.
                                            ApplicationGuid = subguid;

                                            #region search for taskconfig objects
                                            foreach (Guid subApp in metaApplication.SubObjectGuids)
                                            {
                                                IMetaObject metaTaskConfig = AP.Deps.ObjectMgr.GetObjectToRead(handle, subApp);
                                                if (metaTaskConfig != null)
                                                {
                                                    if (typeof(ITaskConfigObject).IsAssignableFrom(metaTaskConfig.Object.GetType()))
                                                    {
                                                        return metaTaskConfig;
                                                    }
                                                }
                                            }
                                            #endregion

                                        }

                                    }
                                }
                            }
                            #endregion
                        }
                    }
                    #endregion
                }
            }

            return null;
        }

        /// <summary>
        /// Returns a read copy of the task below the task configuration whose name equals stName,
        /// compared in upper invariant case, or null when none matches; only stubs are loaded
        /// during the search.
        /// </summary>
        public static IMetaObject GetTask(string stName, IMetaObject moTaskConfig)
        {
            int handle = AP.Deps.Engine.Projects.PrimaryProject.Handle;

            #region search for taskconfig objects
            foreach (Guid subTask in moTaskConfig.SubObjectGuids)
            {
                IMetaObjectStub metaTask = AP.Deps.ObjectMgr.GetMetaObjectStub(handle, subTask);

                if (typeof(ITaskObject).IsAssignableFrom(metaTask.ObjectType))
                {
                    if (metaTask.Name.ToUpperInvariant() == stName.ToUpperInvariant())
                    {
                        return (IMetaObject)AP.Deps.ObjectMgr.GetObjectToRead(handle, metaTask.ObjectGuid);
                    }
                }
            }
            #endregion

            return null;
        }

        /// <summary>
        /// Same search as GetTask but returns the object opened for modification, which the caller
        /// then writes back through SetObject.
        /// </summary>
        public static IMetaObject GetTaskToModify(string stName, IMetaObject moTaskConfig)
        {
            int handle = AP.Deps.Engine.Projects.PrimaryProject.Handle;

            #region search for taskconfig objects
            foreach (Guid subTask in moTaskConfig.SubObjectGuids)
            {
                IMetaObjectStub metaTask = AP.Deps.ObjectMgr.GetMetaObjectStub(handle, subTask);

                if (typeof(ITaskObject).IsAssignableFrom(metaTask.ObjectType))
                {
                    if (metaTask.Name.ToUpperInvariant() == stName.ToUpperInvariant())
                    {
                        return (IMetaObject)AP.Deps.ObjectMgr.GetObjectToModify(handle, metaTask.ObjectGuid);
                    }
                }
            }
            #endregion

            return null;
        }

        /// <summary>
        /// Stores the override before checking, so the cycle time comes from stCycleTime for this
        /// check and all later checks by this instance.
        /// </summary>
        public void CheckTaskconfig(bool bCompleteCheck, string stCycleTime)
        {
            this._stCycleTime = stCycleTime;

            CheckTaskconfig(bCompleteCheck);
        }

        /// <summary>
        /// Visits every device object of the primary project and handles each device whose
        /// identification type is the master type; it returns at once when there is no primary
        /// project.
        /// </summary>
        public void CheckTaskconfig(bool bCompleteCheck)
        {
            if (AP.Deps.Engine.Projects.PrimaryProject == null)
            {
                return;
            }

            int handle = AP.Deps.Engine.Projects.PrimaryProject.Handle;
            if (handle >= 0)//to make shure that there exists a primary project
            {
                #region search through all objects
                foreach (Guid guidObject in AP.Deps.ObjectMgr.GetAllObjects(handle))
                {
                    IMetaObjectStub metaObject = AP.Deps.ObjectMgr.GetMetaObjectStub(handle, guidObject);

                    if (typeof(IDeviceObject).IsAssignableFrom(metaObject.ObjectType))
                    {
                        IMetaObject metaDevice = AP.Deps.ObjectMgr.GetObjectToRead(handle, guidObject);
                        if (typeof(IDeviceObject).IsAssignableFrom(metaDevice.Object.GetType()))
                        {
                            IDeviceObject device = (IDeviceObject)metaDevice.Object;

                            if (device.DeviceIdentification.Type == ETCConstants.MASTER_TYPE)
                            {
                                // The OEM setting defaults to true; only when it is explicitly
                                // false are task configurations left alone, and the master
                                // parameter is switched by SetFastProfile instead.
                                if(!APEnvironment.Engine.OEMCustomization.GetBoolValue(CytatroConstants.OemSection, CytatroConstants.AllowCreateTaskConfigurationKey, true))
                                {
                                    SetFastProfile(metaDevice);
                                }
                                else
                                {
                                    CheckTaskForMaster(device, metaDevice.Name, bCompleteCheck);
                                }
                            }
                        }
                    }
                }
                #endregion

            }
        }

        /// <summary>
        /// Opens the master device for modification and, on its master connector, changes the
        /// parameter with the shown id from "false" (any case) to "TRUE". SetObject is called in
        /// either case, with modified telling whether anything changed.
        /// </summary>
        private static void SetFastProfile(IMetaObject metaobject)
        {
            bool modified = false;
            IMetaObject mod = AP.Deps.ObjectMgr.GetObjectToModify(metaobject);
            IParameter param = GetConnector((IDeviceObject)mod.Object, ETCConstants.MASTER_TYPE).HostParameterSet.GetParameter(2147483652L);
            if (param != null)
            {
                if (param.Value.Equals(bool.FalseString, StringComparison.InvariantCultureIgnoreCase))
                {
                    param.Value = bool.TrueString.ToUpperInvariant();
                    modified = true;
                }
            }
            AP.Deps.ObjectMgr.SetObject(mod, modified, null);
        }

        /// <summary>
        /// return the connector of a modul type
        /// </summary>
        private static IConnector GetConnector(IDeviceObject deviceObject, int moduleType)
        {
            // Returns the first connector of the given module type, or null for a null device or
            // when no connector matches.
            if (deviceObject != null)
            {
                foreach (IConnector connector in deviceObject.Connectors)
                {
                    if (connector.ModuleType.Equals(moduleType))
                    {
                        return connector;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Makes sure the master has a cyclic task named after it, with priority 0, the master's
        /// cycle time and unit, and a POU call named after the master plus ".EtherCAT_Task".
        /// Objects are created only when bCompleteCheck is true; existing tasks are corrected in
        /// either case.
        /// </summary>
        private void CheckTaskForMaster(IDeviceObject device, string strObjectName, bool bCompleteCheck)
        {
            // The unit follows the master: µs when it supports microseconds, ms otherwise; the
            // same unit is written into the task and used in the comparison that triggers a
            // correction.
            bool microSeconds = ETCHelper.SupportsMicroSeconds(device);
            string stUnit = "ms";
            if (microSeconds)
            {
                stUnit = "µs";
            }

            string taskConfigName = strObjectName;
            string cycletime = string.Empty;
            string stPouName = strObjectName + ".EtherCAT_Task";

            if (_stCycleTime == string.Empty)
            {
                IConnector connMaster = null;

                // Picks the last connector of master type that has host parameters; its cycle time
                // parameter is read when no override is set.
                for (int i = 0; i < device.Connectors.Count; i++)
                {
                    if (device.Connectors[i].ModuleType == ETCConstants.MASTER_TYPE)
                    {
                        if (device.Connectors[i].HostParameterSet.Count > 0)
                        {
                            connMaster = device.Connectors[i];
                        }
                    }
                }

                if (connMaster != null && connMaster.HostParameterSet.Contains(ETCConstants.ETC_MASTER_CYCLETIME))
                {
                    cycletime = connMaster.HostParameterSet.GetParameter(ETCConstants.ETC_MASTER_CYCLETIME).Value;
                }
            }
            else
            {
                cycletime = _stCycleTime;
            }

            // The cycle time, whether from the override or the master parameter, is treated as
            // microseconds and divided by 1000 with integer division when the master uses ms.
            // Example: "4000" becomes "4", "1500" becomes "1", and empty or unparsable text
            // becomes "0".
            if (microSeconds == false)
            {
                long lValue;
                long.TryParse(cycletime, out lValue);
                long value = lValue / 1000;
                cycletime = value.ToString();
            }

            // Any connector whose disable-task-generation flag parses as true ends the method
            // before any task is looked up or created.
            foreach (IConnector con in device.Connectors)
            {
                if (con.HostParameterSet.Contains(ETCConstants.ETC_MASTER_DISABLETASKGENERATION))
                {
                    string stDisable = con.HostParameterSet.GetParameter(ETCConstants.ETC_MASTER_DISABLETASKGENERATION).Value;
                    if (!string.IsNullOrEmpty(stDisable))
                    {
                        bool bDisable;
                        bool.TryParse(stDisable, out bDisable);

                        if (bDisable)
                        {
                            return;
                        }
                    }
                }
            }
            int handle;
            IMetaObject metaTaskConfig = null;
            IMetaObject metaTask = null;

            try
            {
                handle = AP.Deps.Engine.Projects.PrimaryProject.Handle;

                metaTaskConfig = null;

                // When no task configuration exists, one is created only in a complete check and
                // only if an application was found; the lookup is then repeated, and an error
                // message names the application object if it still fails.
                if ((metaTaskConfig = GetTaskConfig(device, out Guid appguid)) == null)
                {
                    if (bCompleteCheck)
                    {
                        if (appguid != Guid.Empty)
                        {
                            ITaskConfigObject taskcf = (ITaskConfigObject)TypeGuids.CreateObject(TypeGuids.TASKCONFIGOBJECT);
                            AP.Deps.ObjectMgr.AddObject(handle, appguid, Guid.NewGuid(), taskcf, Strings.TaskConfigEditorFactoryName, -1);

                            if ((metaTaskConfig = GetTaskConfig(device, out appguid)) == null)
                            {
                                IMetaObject metaDeviceContainer = AP.Deps.ObjectMgr.GetObjectToRead(handle, appguid);
                                EtherCATMessage message = new EtherCATMessage(string.Format(Strings.ErrorNoTaskconfig, metaDeviceContainer == null ? "" : metaDeviceContainer.Name), Severity.Error, Guid.Empty, 0);
                                AP.Deps.MessageStorage.AddMessage(EtherCATMessageCategory.Instance, message);
                            }
                        }
                    }
                }
                if (metaTaskConfig != null)
                {
                    // The task is looked up by the master object's name; if it is missing in a
                    // complete check, a task is added with the computed interval and unit and the
                    // watchdog off, and the lookup is repeated.
                    metaTask = GetTask(taskConfigName, metaTaskConfig);
                    if (metaTask == null)
                    {
                        if (bCompleteCheck)
                        {
                            ITaskObject task = (ITaskObject)TypeGuids.CreateObject(TypeGuids.TASKOBJECT);
                            task.Interval = cycletime;
                            task.KindOf = KindOfTask.Cyclic;
                            task.Priority = "0";
                            task.IntervalUnit = stUnit;
                            task.Watchdog.Enabled = false;
                            AP.Deps.ObjectMgr.AddObject(handle, metaTaskConfig.ObjectGuid, Guid.NewGuid(), task, taskConfigName, -1);

                            metaTask = GetTask(taskConfigName, metaTaskConfig);
                            if (metaTask == null)
                            {
                                EtherCATMessage message = new EtherCATMessage(string.Format(Strings.ErrorCreateTaskFailure, taskConfigName, string.Empty), Severity.Information, Guid.Empty, 0);
                                AP.Deps.MessageStorage.AddMessage(EtherCATMessageCategory.Instance, message);
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any exception while locating or creating objects is reported as an information
                // message; the checks below then do nothing because metaTask stays null.
                EtherCATMessage message = new EtherCATMessage(string.Format(Strings.ErrorCreateTaskFailure, taskConfigName, ex.Message), Severity.Information, Guid.Empty, 0);
                AP.Deps.MessageStorage.AddMessage(EtherCATMessageCategory.Instance, message);
            }

            if (metaTaskConfig != null && metaTask != null)
            {
                ITaskObject taskobject = (ITaskObject)metaTask.Object;

                if (taskobject != null)
                {
                    if (taskobject.Name.ToUpperInvariant() == taskConfigName.ToUpperInvariant())
                    {
                        // stFindPou true means the EtherCAT_Task POU is missing and must be added;
                        // it is cleared when a POU with that name, ignoring case, is found.
                        bool stFindPou = true;
                        bool bCorrection = false;

                        #region check if pou exist

                        foreach (IPouObject pou in taskobject.POUs)
                        {
                            if (pou.Name.ToUpperInvariant() == stPouName.ToUpperInvariant())
                            {
                                stFindPou = false;
                            }
                        }
                        #endregion

                        // Without a complete check POUs are never added, but priority, unit and
                        // interval are still corrected.
                        if (bCompleteCheck == false)
                        {
                            stFindPou = false;
                        }

                        // Any difference in priority, unit or interval text from the expected
                        // values triggers a rewrite of all three.
                        if (taskobject.Priority != "0" || taskobject.IntervalUnit != stUnit || taskobject.Interval != cycletime)
                        {
                            bCorrection = true;
                        }

                        #region modify pous
                        // When the task's editor is open, the change goes through that editor's
                        // object and is saved there; otherwise a modifiable copy is taken and
                        // written back with SetObject.
                        if (stFindPou || bCorrection)
                        {
                            bool bAlreadyOpen = false;

                            IEditor[] editors = AP.Deps.Engine.EditorManager.GetEditors();
                            IEditor edit = null;
                            foreach (IEditor buff in editors)
                            {
                                if (buff.ObjectGuid == (metaTask.ObjectGuid))
                                {
                                    bAlreadyOpen = true;
                                    edit = buff;
                                }
                            }

                            IMetaObject mtc = null;
                            if (bAlreadyOpen)
                            {
                                mtc = edit.GetObjectToModify();
                            }
                            else
                            {
                                mtc = GetTaskToModify(taskConfigName, metaTaskConfig);
                            }
                            if (mtc != null)
                            {
                                ITaskObject taskobj = (ITaskObject)mtc.Object;
                                if ((taskobj) != null)
                                {
                                    if (stFindPou)
                                    {
                                        // The new POU is inserted at the front of the task's POU
                                        // list, with its own name as comment.
                                        IPouObject pou = taskobj.CreatePOU(stPouName);
                                        pou.Comment = stPouName;

                                        taskobj.POUs.Insert(0, pou);
                                    }

                                    if (bCorrection)
                                    {
                                        taskobj.Priority = "0";
                                        taskobj.IntervalUnit = stUnit;
                                        taskobj.Interval = cycletime;
                                    }

                                    if (bAlreadyOpen)
                                    {
                                        edit.Save(true);
                                    }
                                    else
                                    {
                                        AP.Deps.ObjectMgr.SetObject(mtc, true, null);
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                }
            }
        }

        #endregion

        #region ILanguageModelProvider Members
        /// <summary>
        /// Fixed id written as the id attribute of the generated ETC_CONSTANTS global interface.
        /// </summary>
        static Guid ETCConstantsguid = new Guid("{1D193657-FB10-4b01-99B9-7709D11D06F7}");

        /// <summary>
        /// Returns an XML language model that declares the ETC_CONSTANTS global constants for the
        /// application, or an empty string when the application does not reference the EtherCAT
        /// driver library.
        /// </summary>
        public string GetLanguageModel()
        {
            int handle = (AP.Deps.Engine).Projects.PrimaryProject.Handle;
            ILibraryLoader3 loader = (ILibraryLoader3)ComponentManager.Singleton.InstanceFactory.GetSystemInstance<ILibraryLoader>();
            string[] referencedLibraries = loader.GetReferencedLibraries(handle, _applicationguid, null, null);
            // When the loader supports ILibraryLoader8, the list from its overload replaces the
            // first one.
            if (loader is ILibraryLoader8)
            {
                referencedLibraries = (loader as ILibraryLoader8).GetReferencedLibraries(handle, _applicationguid, null, null, false, true);
            }
            string strIoDrvEtherCATLibName = string.Empty;
            // The driver library is recognised by the upper-cased reference containing
            // "IODRVETHERCAT,"; with several matches the last one wins. Without a match nothing is
            // computed and the empty string is returned.
            foreach (string strLib in referencedLibraries)
            {
                if (strLib.ToUpperInvariant().Contains("IODRVETHERCAT,"))
                {
                    strIoDrvEtherCATLibName = strLib;
                }
            }
            if (strIoDrvEtherCATLibName != string.Empty)
            {
                StringWriter stringWriter = new StringWriter();
                XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter);

                xmlWriter.WriteStartElement("language-model");
                xmlWriter.WriteAttributeString("library-id", strIoDrvEtherCATLibName);

                xmlWriter.WriteStartElement("global-interface");
                xmlWriter.WriteAttributeString("id", XmlConvert.ToString(ETCConstantsguid));
                xmlWriter.WriteAttributeString("name", "ETC_CONSTANTS");

                StringBuilder stBuffer = new StringBuilder();

                //Berechnungen durchführen
                CalcAllData();

                //signature flag setzen
                string sTemplate = @"attribute '{0}' := '{1}'";
                // The signature attribute line, in braces with the value 256, is placed ahead of
                // the variable block in the interface text.
                string strSignatureAttribute = "{" + string.Format(sTemplate, CompileAttributes.ATTRIBUTE_SIGNATURE_FLAG, 256) + "}\r\n";
                stBuffer.Append(strSignatureAttribute);

                #region language model

                stBuffer.Append("VAR_GLOBAL CONSTANT\r\n");
                // Each constant is one IEC line, for example "_ETC_NUMBER_OF_MASTERS : INT := 1;"
                // for a single master.
                stBuffer.Append(String.Format("_ETC_NUMBER_OF_MASTERS : INT := {0};\r\n", _iMasters));

                #region subone device must be set, when not 0 then check with compiler not possible
                // A slave count of 0 is written as 1, as the region note requires; the other
                // counters are written as computed.
                int iDev = _iDevCounter == 0 ? 1 : _iDevCounter;
                #endregion

                stBuffer.Append(String.Format("_ETC_NUMBER_OF_SLAVES : INT := {0};\r\n", iDev));

                stBuffer.Append(String.Format("_ETC_NUMBER_OF_SDO : INT := {0};\r\n", _iSDOCounter));

                stBuffer.Append(String.Format("_ETC_NUMBER_OF_INPUT_BYTES : INT := {0};\r\n", _iInputBytes));

                stBuffer.Append(String.Format("_ETC_NUMBER_OF_OUTPUT_BYTES : INT := {0};\r\n", _iOutputBytes));

                ICompileContext context = AP.Deps.LanguageModelMgr.GetCompileContext(_applicationguid);

                // Intel byte order is assumed unless a compile context with a code generator
                // reports Motorola byte order; bool.ToString writes True or False into the
                // constant.
                bool bIntelByteOrder = true;

                if (context != null && context.Codegenerator != null && context.Codegenerator.MotorolaByteOrder)
                {
                    bIntelByteOrder = false;
                }

                stBuffer.Append(String.Format("_ETC_SYSTEM_HAS_INTEL_BYTEORDER : BOOL := {0};\r\n", bIntelByteOrder.ToString()));

                stBuffer.Append("END_VAR");

                #endregion

                // The whole IEC text becomes the interface element inside global-interface; the
                // two end calls then close global-interface and language-model before the string
                // is taken.
                xmlWriter.WriteElementString("interface", stBuffer.ToString());

                xmlWriter.WriteEndElement();    //globale-interface
                xmlWriter.WriteEndElement();    //language-model

                xmlWriter.Close();

                return stringWriter.ToString();
            }

            return string.Empty;
        }

        #endregion

    }

    #endregion
}
