/*
 * Sends EtherCAT online services, such as writing a slave's alias address or setting a slave's
 * operating mode, to the runtime device that hosts a given master, and handles the replies
 * asynchronously. SendETCService finds the top-level host of the master, computes the master's
 * module instance and fills an ETCOnlineService; it resolves the online device and hands the
 * request to SendAsyncService. SendAsyncService connects if needed and picks the service key from
 * the referenced IODrvEthercat library version. It then writes a header plus an optional payload
 * from the writer callback and starts execution. EtcCallback parses the reply: a server timeout
 * resends the same request through a short timer, and otherwise the reader callback decides
 * whether the service has ended. The cached online device and the two connect flags are shared by
 * these methods and CloseService, which undoes whichever kind of connection was made.
 */
using _3S.ElreVia;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditorEthercat;
using _3S.ElreVia.LibManObject;
using _3S.ElreVia.OnlineUI;
using System;
using System.Collections;
using System.Windows.Forms;
using Evsatro.CYTATRO;



namespace _3S.ElreVia.Ethercat
{
    public class ETCServices : IETCServices
    {
        /// <summary>
        /// Cached online device of the host. GetOnlineService fills it only when it is null, it can
        /// also be set from outside, and CloseService clears it.
        /// </summary>
        private IOnlineDevice _onlineDevice;
        /// <summary>
        /// Token object passed to both SharedConnect and SharedDisconnect, so the same instance
        /// must be used for the connect and the disconnect.
        /// </summary>
        private object _ConnectObject = new object();
        /// <summary>
        /// Set by SendAsyncService when it connects through SharedConnect; CloseService then uses
        /// SharedDisconnect instead of Disconnect.
        /// </summary>
        private bool _bSharedConnect;
        /// <summary>
        /// Set when SendAsyncService falls back to a plain Connect; CloseService then calls
        /// Disconnect and resets it.
        /// </summary>
        private bool _bOwnConnect;
        private Guid _masterGuid = Guid.Empty; ///< Device-guid of the master device
        private Guid _slaveGuid = Guid.Empty;  ///< Device-guid of the slave device
        private ushort _uiSlaveAddress;		    ///< Slave address of slave device
        private ProgressBar _progress;          ///< ProgressBar for device replacing
        private EtherCATProgressCallback _callback; ///< callback object for device replacing
        private DateTime _startTime;            ///< Starttime (avoid hanging operation)

        public Guid MasterGuid
        {
            get { return _masterGuid; }
            set { _masterGuid = value; }
        }

        public Guid SlaveGuid
        {
            get { return _slaveGuid; }
            set { _slaveGuid = value; }
        }

        public ushort SlaveAddress
        {
            get { return _uiSlaveAddress; }
            set { _uiSlaveAddress = value; }
        }

        public IOnlineDevice OnlineDevice
        {
            get { return _onlineDevice; }
            set { _onlineDevice = value; }
        }

        public EtherCATProgressCallback ProgressCallback
        {
            get { return _callback; }
            set { _callback = value; }
        }

        /// <summary>
        /// Updated by SendETCService and on every timer-driven resend, so it reflects the most
        /// recent transmission, not the first one.
        /// </summary>
        public DateTime StartTime { get { return _startTime; } }

        internal ProgressBar ProgressBar
        {
            get { return _progress; }
            set { _progress = value; }
        }

        /// <summary>
        /// Walks the ParentObjectGuid chain upward from the master until a stub has no parent, and
        /// returns that root stub. For example, a master placed under a PLC device at the top of
        /// the project yields the PLC device's stub. Returns null when there is no primary project.
        /// </summary>
        private IMetaObjectStub GetHost()
        {
            IProject proj = APEnvironment.Engine.Projects.PrimaryProject; // Project that contains the master device
            if (proj != null)
            {
                int hProject = proj.Handle;
                IMetaObjectStub stub = APEnvironment.ObjectMgr.GetMetaObjectStub(hProject, _masterGuid); //Stub to the device
                while (stub.ParentObjectGuid != Guid.Empty)
                {
                    stub = APEnvironment.ObjectMgr.GetMetaObjectStub(hProject, stub.ParentObjectGuid);
                }
                return stub;
            }
            return null;
        }

        /// <summary>
        /// Resolves the device only when none is cached. An exception from GetOnlineDevice is
        /// swallowed and leaves the field null, so SendAsyncService later returns false. A missing
        /// host is reported as a gateway error instead.
        /// </summary>
        private void GetOnlineService()
        {
            if (_onlineDevice == null)
            {
                IMetaObjectStub host = GetHost();
                if (host != null && host.ObjectGuid != Guid.Empty)
                {
                    try
                    {
                        _onlineDevice = APEnvironment.OnlineMgr.GetOnlineDevice(host.ObjectGuid);
                    }
                    catch
                    {
                    }
                }
                else
                    APEnvironment.MessageService.Error(Evsatro.CYTATRO.Strings.No_Gateway, "No_Gateway", Array.Empty<object>());
            }
        }

        /// <summary>
        /// A shared connection takes precedence over an own connection when choosing how to
        /// disconnect. Exceptions are ignored, and the finally block always drops the cached
        /// device, so the next send resolves it again.
        /// </summary>
        public void CloseService()
        {
            try
            {
                if (_onlineDevice == null)
                    return;

                if (_bSharedConnect)
                {
                    IOnlineDevice3 onlineDevice3 = _onlineDevice as IOnlineDevice3;
                    if (onlineDevice3 != null)
                        onlineDevice3.SharedDisconnect(_ConnectObject);
                }
                else if (_bOwnConnect)
                    _onlineDevice.Disconnect();
            }
            catch
            {
            }
            finally
            {
                _onlineDevice = null;
                _bOwnConnect = false;
            }
        }

        /// <summary>
        /// This method needs to be asynchronously because the calling of alias address can 
        /// take more than 2 second (timeout) if a lot of configurations are in one file.
        /// That's the reason why the calling of alias adresss is in an asnchronous method.
        /// </summary>
        internal bool SendAliasAddressService(ETCAliasAddressCommand cmd, AsyncCallback ServiceEndCallback)
        {
            // The reader used here always returns true, so the first reply carrying this request's
            // reference number ends the service.
            return SendETCService(ETCOnlineServiceType.OnlServWriteAliasAddress, cmd,
                new EtcWriterCallback(AliasAddressWriter), new EtcReaderCallback(AliasAddressReader), ServiceEndCallback);
        }

        /// <summary>
        /// Payload layout in data tag 3: the alias address followed by one byte, 1 for
        /// auto-increment and 0 otherwise. Nothing is written when the service object is not an
        /// ETCAliasAddressCommand.
        /// </summary>
        private void AliasAddressWriter(IDataNodeWriter writer, IETCOnlineService etcService)
        {
            ETCAliasAddressCommand cmd = etcService.Service as ETCAliasAddressCommand;
            if (cmd != null)
            {
                writer.Write(cmd.AliasAddress);
                writer.Write((byte)(cmd.AutoIncrementAddress ? 1 : 0));
            }
        }

        /// <summary>
        /// The reply content is not evaluated; returning true ends the service.
        /// </summary>
        private bool AliasAddressReader(IServiceTagReader reader, IETCOnlineService etcService)
        {
            return true;
        }

        /// <summary>
        /// Returns false when no master guid is set or no host is found. Otherwise the result is
        /// whether SendAsyncService managed to start the request. The reply arrives later through
        /// EtcCallback.
        /// </summary>
        public bool SendETCService(ETCOnlineServiceType serviceType, object service, EtcWriterCallback writercallback, EtcReaderCallback readercallback, AsyncCallback ServiceEndCallback)
        {
            if (_masterGuid != Guid.Empty)
            {
                ETCOnlineService etcService = new ETCOnlineService(this);
                IMetaObjectStub host = GetHost();
                if (host == null)
                    return false;
                // The host and the master objects are both read so CalcInstance can count the
                // master's position within the host's IO tree.
                IMetaObject metaObject = APEnvironment.ObjectMgr.GetObjectToRead(host.ProjectHandle, host.ObjectGuid); // Host device
                IMetaObject metaObject1 = APEnvironment.ObjectMgr.GetObjectToRead(host.ProjectHandle, _masterGuid);    // Master device
                etcService.ModuleInstance = CalcInstance(metaObject.Object as IDeviceObject, metaObject1.Object as IDeviceObject);

                etcService.SlaveAddress = SlaveAddress;
                etcService.ServiceType = serviceType;
                etcService.Service = service;
                etcService.WriterCallback = writercallback;  // pass the service dependent writer-callback-methode
                etcService.ReaderCallback = readercallback;  // pass the service dependent reader-callback-methode
                etcService.ServiceEndCallback = ServiceEndCallback;

                // The online device must be resolved before SendAsyncService, which does nothing
                // without one.
                GetOnlineService();
                _startTime = DateTime.Now;

                return SendAsyncService(etcService);
            }
            return false;
        }

        internal void SendOpModeService(ETCopModeCommand opmode)
        {
            // No end callback is passed and the send result is ignored, so completion and failure
            // are not reported to the caller.
            SendETCService(ETCOnlineServiceType.OnlServSetSlaveOpMode, opmode, new EtcWriterCallback(OpModeWriter), new EtcReaderCallback(OpModeReader), null);
        }


        private void OpModeWriter(IDataNodeWriter writer, IETCOnlineService etcService)
        {
            ETCopModeCommand cmd = etcService.Service as ETCopModeCommand;
            if (cmd != null)
            {
                // The operating mode is sent as a single byte.
                writer .Write ((byte)(int)cmd.opMode);
            }
        }

        private bool OpModeReader(IServiceTagReader reader, IETCOnlineService etcService)
        {
            return true;
        }

        /// <summary>
        /// Tries SharedConnect first when the device supports IOnlineDevice3, and falls back to
        /// Connect if it is still disconnected. Connection exceptions are reported but not
        /// rethrown, and the method returns false if no connection results.
        /// </summary>
        public bool SendAsyncService(IETCOnlineService etcservice)
        {
            try
            {
                if (_onlineDevice != null)
                {
                    if (!_onlineDevice.IsConnected)
                    {
                        IOnlineDevice3 onlineDevice3 = _onlineDevice as IOnlineDevice3;
                        if (onlineDevice3 != null)
                        {
                            onlineDevice3.SharedConnect(_ConnectObject);
                            _bSharedConnect = true;
                        }
                    }
                    if (!_onlineDevice.IsConnected)
                    {
                        _onlineDevice.Connect();
                        _bOwnConnect = true;
                    }
                }
            }
            catch (Exception ex)
            {
                APEnvironment.MessageService.Error(ex.Message, "AsyncServiceException", Array.Empty<object>());
            }

            if (_onlineDevice != null && _onlineDevice.IsConnected)
            {
                // 23 is the default key, lowered to 17 below for old driver libraries.
                ushort usServiceNr = 23; // Service key ETCService
                // Check the iodrvethercat-library - if it is lower than 3.4.2.0 or 0.34.2.0
                // (Workaround for downwards compatibility)
                // we need to use Service key ETCServicesOld = 17 
                IProject proj = APEnvironment.Engine.Projects.PrimaryProject;
                if (proj != null)
                {
                    int hProject = proj.Handle;
                    IMetaObjectStub stub = GetHost();
                    if (stub != null)
                    {
                        IMetaObject dev = APEnvironment.ObjectMgr.GetObjectToRead(hProject, stub.ObjectGuid);
                        if (dev != null && dev.Object is IDeviceObject2)
                        {
                            IDriverInfo5 devEtherCAT = ((IDeviceObject2)dev.Object).DriverInfo as IDriverInfo5;
                            if (devEtherCAT != null)
                            {
                                // Examines every library referenced by the host's IO application.
                                foreach (string referencedLibraryDisplayName in APEnvironment.LibraryLoader.GetReferencedLibraries(hProject, ((IDriverInfo2)devEtherCAT).IoApplication, null, null, false, true))
                                {
                                    // The case-insensitive match on "IODrvEthercat," picks display
                                    // names whose library title is followed by a comma, before the
                                    // vendor and version parts.
                                    if (referencedLibraryDisplayName.ToUpperInvariant().Contains("IODrvEthercat,".ToUpperInvariant()))
                                    {
                                        String strVendor = null;
                                        String strVersion = null;
                                        String strLanguage = null;
                                        ((ILibraryLoader3)APEnvironment.LibraryLoader).ParseDisplayName(referencedLibraryDisplayName, ref strVendor, ref strVersion, ref strLanguage);
                                        // Skips the library if the parsed version string is not a
                                        // valid version.
                                        System.Version vEtercatLibraryVersion;
                                        // A version string that does not parse leaves the key
                                        // unchanged for that library.
                                        if (!System.Version.TryParse(strVersion, out vEtercatLibraryVersion))
                                            continue;
                                        System.Version vMinimalLibraryVersion1 = new System.Version(3, 4, 2, 0); // Version 3.4.1.0 and lower
                                        System.Version vMinimalLibraryVersion2 = new System.Version(0, 34, 2, 0); // Version 0.34.x.x and lower
                                        if ((0 < vEtercatLibraryVersion.Major && vEtercatLibraryVersion < vMinimalLibraryVersion1) ||
                                            vEtercatLibraryVersion < vMinimalLibraryVersion2)
                                        { // the library version is lower as 3.4.2.0 (3.4.1.0) OR minimal version 0.34.2.0
                                            usServiceNr = 17;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The request is a complex tag 129 holding header data tag 1 and, optionally,
                // payload data tag 3. EtcCallback expects the reply in a tag 129 as well.
                ITaggedServiceWriter writer = _onlineDevice.CreateService(usServiceNr, 1);
                IComplexNodeWriter etcService = ((IComplexNodeWriter)writer).AddComplexTag(129);
                IDataNodeWriter subService = etcService.AddDataTag(1, ContentAlignment.Align40);
                // Header layout: uint module instance, ushort slave address, the 16-byte reference
                // GUID, a byte service type, then fill bytes up to the alignment.
                subService.Write((uint)etcservice.ModuleInstance);
                subService.Write((ushort)etcservice.SlaveAddress);
                subService.Write(etcservice.ReferenceNumber.ToByteArray());
                subService.Write((byte)etcservice.ServiceType);
                subService.AlignWithFillByte(0);
                if (etcservice.WriterCallback != null)
                {
                    // The service-specific writer callback fills its own data tag, which is padded
                    // like the header.
                    subService = etcService.AddDataTag(3, ContentAlignment.Align40);
                    etcservice.WriterCallback(subService, etcservice);
                    subService.AlignWithFillByte(0);
                }


                // The service object travels as async state so EtcCallback can recover it. A
                // synchronously completed call is processed right here.
                IAsyncResult result = _onlineDevice.BeginExecuteService(writer, new AsyncCallback(EtcCallback), etcservice);
                if (result.CompletedSynchronously)
                {
                    EtcCallback(result);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// If EndExecuteService throws, the reply stays null and neither the reader nor the end
        /// callback runs.
        /// </summary>
        private void EtcCallback(IAsyncResult result)
        {
            IServiceReader reply = null;
            ETCOnlineService onlineService = result.AsyncState as ETCOnlineService;
            try
            {
                // Getting the result of sended service
                reply = _onlineDevice.EndExecuteService(result);
            }
            catch
            {
            }
            bool bEndService = false;
            if (reply != null)
            {
                // Holds the reference GUID from data tag 2. It persists across tags, so tag 2 must
                // precede tag 4 for the reader to be called.
                Guid guid = Guid.Empty;
                foreach (IServiceTagReader bag in reply)
                {
                    // Tag 65407 carries a server error code. 0x0301 and 0x0302 end the service
                    // with a null result and show an error, but the loop continues over the
                    // remaining tags.
                    if (bag.IsDataTag && bag.TagId == 65407)
                    {
                        // ETCServerError bzw. Device unknown
                        ushort usError = bag.ReadUShort();
                        if (usError == 0x0302 || usError == 0x0301)
                        {
                            if (onlineService.ServiceEndCallback != null)
                                onlineService.ServiceEndCallback(null);
                            APEnvironment.MessageService.Error(Evsatro.CYTATRO.Strings.ErrorServiceUnknown, "ErrorServiceUnknown", Array.Empty<object>());
                        }
                        else if (usError == 10)
                        {
                            //ETCServerTimeout -> the service takes too much. Start Async method einmal
                            if (_progress != null)
                            {
                                if (_progress.Value < _progress.Maximum)
                                    _progress.Value = _progress.Value + 1;
                                else
                                    _progress.Value = _progress.Minimum;
                            }
                            if (_callback != null)
                                _callback((uint)ProgressUpdateTypes.NormalUpdate); //Progressbar
                            // The handler stops the Windows Forms timer on its first tick, so the
                            // resend happens once, about 10 ms later, on the UI message loop.
                            Timer tm = new Timer() { Interval = 10 }; // 10 ms Tick
                            tm.Tick += new EventHandler(resentTimer_Tick);
                            tm.Tag = onlineService;
                            tm.Start();
                            return;

                        }
                    }

                    if (!bag.IsDataTag && bag.TagId == 129)
                    {
                        // read the reply of the used service 
                        foreach (IServiceTagReader tag in bag)
                        {
                            if (tag.IsDataTag)
                            {
                                switch ((uint)tag.TagId)
                                {
                                    case 2:
                                        byte[] rplguid = tag.ReadBytes();
                                        try
                                        {
                                            guid = new Guid(rplguid);
                                        }
                                        catch
                                        {
                                        }
                                        break;
                                    case 4:
                                        // The reader runs only when the reply's reference GUID
                                        // equals this request's, so replies belonging to other
                                        // requests are ignored.
                                        if (onlineService.ReaderCallback != null && onlineService.ReferenceNumber == guid)
                                        {
                                            bEndService = onlineService.ReaderCallback(tag, onlineService);
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                    // Stops scanning further tags once the reader reports that the service has
                    // ended.
                    if (bEndService)
                        break;
                }
            }
            // The end callback receives the IAsyncResult only when a reader returned true; error
            // codes 0x0301 and 0x0302 use null instead.
            if (bEndService && onlineService.ServiceEndCallback != null)
                onlineService.ServiceEndCallback(result);
        }

        /// <summary>
        /// Extended Callback without ending the operation
        /// </summary>
        private void resentTimer_Tick(object sender, EventArgs e)
        {
            Timer tm = sender as Timer;
            if (tm != null)
            {
                // Unsubscribing and stopping makes the timer one-shot. The same service object is
                // then sent again with a fresh start time, which can repeat for as long as the
                // server keeps answering with error 10.
                tm.Tick -= new EventHandler(resentTimer_Tick);
                tm.Stop();

                ETCOnlineService onlingeservice = tm.Tag as ETCOnlineService;
                if (onlingeservice != null)
                {
                    _startTime = DateTime.Now;
                    SendAsyncService(onlingeservice);
                }
            }
        }

        /// <summary>
        /// Returns the master's zero-based index among IO providers of the same TypeId, in
        /// depth-first preorder from the host. Example: the host has children M1 and M2, both of
        /// the master's type. For M2, the walk stores 0 for M1 and stops at M2, so the result is 0
        /// + 1 = 1. For M1 nothing of that type precedes it, so the lookup is null and the result
        /// is 0.
        /// </summary>
        private uint CalcInstance(IDeviceObject host, IDeviceObject masterDevice)
        {
            Hashtable htInstanceCounter = new Hashtable();
            CalcInstance(host as IIoProvider, ((IObject)masterDevice).MetaObject.ObjectGuid, htInstanceCounter);
            uint uiInstanceCounter = 0;
            object objCounter = htInstanceCounter[((masterDevice as IIoProvider).TypeId)];
            if (objCounter == null)
                uiInstanceCounter = 0;
            else
                uiInstanceCounter = (uint)objCounter + 1;
            return uiInstanceCounter;
        }

        /// <summary>
        /// Records each provider visited before the master, storing the last zero-based index per
        /// TypeId, and returns true as soon as the master is reached. That stops counting
        /// everything after it. The host itself counts if it shares the master's type.
        /// </summary>
        private bool CalcInstance(IIoProvider ioProvider, Guid masterObjectGuid, Hashtable htInstanceCounter)
        {
            if (ioProvider.GetMetaObject().ObjectGuid == masterObjectGuid)
            {
                return true;
            }
            uint uiInstanceCounter;
            object objCounter = htInstanceCounter[ioProvider.TypeId];
            if (objCounter == null)
                uiInstanceCounter = 0;
            else
                uiInstanceCounter = (uint)objCounter + 1;
            htInstanceCounter[ioProvider.TypeId] = uiInstanceCounter;
            foreach (IIoProvider child in ioProvider.Children)
            {
                if (CalcInstance(child, masterObjectGuid, htInstanceCounter))
                {
                    return true;
                }
            }
            return false;
        }

    }

}
