/*
 * Builds and manages the editor pages of an EtherCAT slave connector. Reload creates every page,
 * wires each one to this editor, its frame and its connector id, and picks one of three SDO pages
 * from the connector's allowed pages. Pages then filters the created pages by connector parameters
 * and online state, and Save writes back a subset of them, so Reload must run before either. The
 * constructor registers the editor with ModularDeviceManager under the device Guid, and Dispose
 * removes it. GetConnectorMaster walks the object hierarchy from this connector to the master
 * connector, whose auto-config flag Pages reads.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceScan;
using _3S.ElreVia.Ethercat.ModularDevice;
using _3S.ElreVia.OnlineUI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Evsatro.CYTATRO;

namespace _3S.ElreVia.Ethercat
{
    /// <summary>
    /// Since this is sharable between other Ethercat IO Devices I put the Ethercat specific stuff into this class
    /// </summary>
    internal class EthercatSlaveConnectorEditor : EthercatBaseEditor, IDisposable, IVisibleEditor
    {
        /// <summary>
        /// Page fields are replaced with new instances on each Reload and stay null until the first
        /// one.
        /// </summary>
        private EthercatSlaveEditorPage _slavePage;

        private EthercatFmmuSyncEditorPage _mmusyncPage;

        private EthercatProcessDataPage _pdslavePage;

        private EthercatProcessDataSimplePage _pdslavesimplePage;

        private EtherCATSDOPage _sdoPage;
        private EtherCATOnlinePage _onlinePage;
        private EtherCATVeltebexCustomizedPage _veltebexCustomizedPage;

        /// <summary>
        /// Each Reload creates only one of _sdoPage, _AnaSdoPage and _AnaOutSdoPage. bAnalog and
        /// bAnaOut record which one, are never both true, and let Pages and Save use the same page.
        /// </summary>
        private AnalogSDOPage _AnaSdoPage;
        private AnalogOutSDOPage _AnaOutSdoPage;

        private bool bAnalog = false;
        private bool bAnaOut = false;

        private bool isHidden = false;

        private Guid _deviceGuid; // Guid of the device associated with this editor (for MDP cleanup)

        // Flag to avoid consecutive updates of the modular device profile.
        private bool _bNeedMDPUpdate;
        /// <summary>
        /// Initializes a new instance of the EthercatSlaveConnectorEditor
        /// </summary>
        /// <param name="deviceGuid">The Guid of the device to be performed with the editor</param>
        internal EthercatSlaveConnectorEditor(Guid deviceGuid)
            : base()
        {
            // Kept so that Dispose removes the same key that AddEditor registered.
            _deviceGuid = deviceGuid;
            // The Link to the ModularDeviceManager
            ModularDeviceManager.AddEditor(deviceGuid, this);
        }

        /// <summary>
        /// perform cleaning tasks such as releasing managed resources.
        /// </summary>
        public void Dispose()
        {
            ModularDeviceManager.RemoveEditor(_deviceGuid);
        }


        /// <summary>
        /// Recomputed on every read, so changed parameters or online state show up whenever the
        /// frame asks for the pages again, as the login and logout handlers do.
        /// </summary>
        public override IEditorPage[] Pages
        {
            get
            {
                // Auto-config is bit 0 of the master's ETC_AUTOCONFIG value. "3" gives flags 3 and
                // hides the FMMU/sync page, while "2" or a non-numeric value leaves the page
                // shown.
                bool bAutoconfig = false;
                IConnector masterconnector = GetConnectorMaster();

                if (masterconnector != null)
                {
                    IParameter param = masterconnector.HostParameterSet.GetParameter(ETCConstants.ETC_AUTOCONFIG);
                    if (param != null)
                    {
                        int flags = 0;
                        int.TryParse(param.Value, out flags);
                        bAutoconfig = (flags & 1) != 0;
                    }
                }

                // Expert mode needs ETC_EXPERTSETTINGS to equal "TRUE" in any case, such as
                // "true". Any other or empty value leaves it off, which hides the expert process
                // data and online pages.
                bool bExperts = false;
                bool bNullDevice = false;
                // The frame's connector for this editor's ConnectorId supplies the expert, product
                // code and process data parameters.
                IConnector prodconnector = ConnectorEditorFrame.GetConnector(this.ConnectorId, false);
                if ((prodconnector != null) && (prodconnector.HostParameterSet.Contains(ETCConstants.ETC_EXPERTSETTINGS)))
                {
                    string stvalue = prodconnector.HostParameterSet.GetParameter(ETCConstants.ETC_EXPERTSETTINGS).Value;
                    if (stvalue != null && stvalue.Length != 0)
                    {
                        bExperts = (string.Compare(stvalue, "TRUE", StringComparison.OrdinalIgnoreCase) == 0);
                    }
                }

                //Check if NullDevice productcode is 0
                if ((prodconnector != null) && (prodconnector.HostParameterSet.Contains(ETCConstants.ETC_PRODUCTCODESLAVE))
                    && (prodconnector.HostParameterSet.GetParameter(ETCConstants.ETC_PRODUCTCODESLAVE).Value == "0"))
                {
                    bNullDevice = true;
                }

                bool bHasCanOpen = XmlHelper.HasCanOpen();
                bool bHasSercos = XmlHelper.HasSercos();
                bool bHasModularDevice = (prodconnector != null) && ModularDeviceManager.Instance.CheckModularDevice(prodconnector.GetDeviceObject());
                bHasModularDevice = true;

                int interfaceDevicePDOOutSize = 0;
                int interfaceDevicePDOInSize = 0;
                try
                {
                    // A missing parameter gives a null value, for which TryParse yields 0. The
                    // catch also leaves both sizes at 0 when prodconnector is null, and then the
                    // simple process data page is left out.
                    int.TryParse(prodconnector.HostParameterSet.GetParameter(ETCConstants.ETC_NOTXPDO)?.Value, out interfaceDevicePDOOutSize);
                    int.TryParse(prodconnector.HostParameterSet.GetParameter(ETCConstants.ETC_NORXPDO)?.Value, out interfaceDevicePDOInSize);
                }
                catch
                {
                }

                OnlineState onlinestate = this.OnlineState;

                // Pages are listed in a fixed order. The slave page is dropped when the product
                // code is "0".
                List<IEditorPage> pageList = new List<IEditorPage>();
                if (!bNullDevice) pageList.Add(_slavePage);

                if (!bAutoconfig) pageList.Add(_mmusyncPage);

                if (bExperts) pageList.Add(_pdslavePage);

                if (interfaceDevicePDOOutSize != 0 || interfaceDevicePDOInSize != 0) pageList.Add(_pdslavesimplePage);

                // At most one SDO page is added, the one that Reload created.
                if (bHasCanOpen || bHasSercos || bHasModularDevice)
                {
                    if (!bAnalog && !bAnaOut)
                    {
                        pageList.Add(_sdoPage);
                    }
                    else if (bAnalog && !bAnaOut)
                    {
                        pageList.Add(_AnaSdoPage);
                    }
                    else if (!bAnalog && bAnaOut)
                    {
                        pageList.Add(_AnaOutSdoPage);
                    }
                }

                // The online page needs both expert mode and an OnlineApplication Guid other than
                // Guid.Empty.
                if (bExperts && onlinestate.OnlineApplication != Guid.Empty) pageList.Add(_onlinePage);

                return pageList.ToArray();
            }
        }


        /// <summary>
        /// Reload editorpages
        /// </summary>
        public override void Reload()
        {
            // Any exception, for instance when the first connector is not an IConnector6, is
            // reported as text through the message service. Pages created before the failure stay
            // in place.
            try
            {
                // In case of pages being inserted by router editor (this editor has only one page (analog page) in this case!!!!!)
                if (XmlHelper == null)
                {
                    XmlHelper = new _3S.ElreVia.Ethercat.XMLFileHelper(ConnectorEditorFrame.GetAssociatedDeviceObject(false));
                }

                _slavePage = new EthercatSlaveEditorPage();
                _mmusyncPage = new EthercatFmmuSyncEditorPage();
                _pdslavePage = new EthercatProcessDataPage();
                _pdslavesimplePage = new EthercatProcessDataSimplePage();

                // Check if the switch of SDO Pages is needed or should be ignored
                ArrayList allowedPages = new ArrayList((XmlHelper.Device.Connectors[0] as IConnector6).AllowedPages);
                // AnalogSDOEditorPage wins when both names are allowed. The chosen SDO page is
                // wired and reloaded right away.
                if (allowedPages.Contains("AnalogSDOEditorPage"))
                {
                    bAnalog = true;
                    bAnaOut = false;
                    _AnaSdoPage = new AnalogSDOPage();
                    _AnaSdoPage.Editor = this;
                    _AnaSdoPage.ConnectorEditorFrame = this.ConnectorEditorFrame;
                    _AnaSdoPage.ConnectorId = this.ConnectorId;
                    _AnaSdoPage.Reload();
                }
                else if (allowedPages.Contains("AnaOutSDOEditorPage"))
                {
                    bAnalog = false;
                    bAnaOut = true;
                    _AnaOutSdoPage = new AnalogOutSDOPage();
                    _AnaOutSdoPage.Editor = this;
                    _AnaOutSdoPage.ConnectorEditorFrame = this.ConnectorEditorFrame;
                    _AnaOutSdoPage.ConnectorId = this.ConnectorId;
                    _AnaOutSdoPage.Reload();
                }
                else
                {
                    bAnaOut = false;
                    bAnalog = false;
                    _sdoPage = new EtherCATSDOPage();
                    _sdoPage.Editor = this;
                    _sdoPage.ConnectorEditorFrame = this.ConnectorEditorFrame;
                    _sdoPage.ConnectorId = this.ConnectorId;
                    _sdoPage.Reload();
                }
                // Each page gets its editor, frame and connector id before its own Reload runs.
                _slavePage.Editor = this;
                _pdslavePage.Editor = this;
                _pdslavesimplePage.Editor = this;
                _mmusyncPage.ConnectorEditorFrame = this.ConnectorEditorFrame;
                _slavePage.ConnectorEditorFrame = this.ConnectorEditorFrame;
                _pdslavePage.ConnectorEditorFrame = this.ConnectorEditorFrame;
                _pdslavesimplePage.ConnectorEditorFrame = this.ConnectorEditorFrame;
                _mmusyncPage.ConnectorId = this.ConnectorId;
                _slavePage.ConnectorId = this.ConnectorId;
                _pdslavePage.ConnectorId = this.ConnectorId;
                _pdslavesimplePage.ConnectorId = this.ConnectorId;
                _mmusyncPage.Reload();
                _slavePage.Reload();
                _pdslavePage.Reload();
                _pdslavesimplePage.Reload();
                // The online page is created even when expert mode is off; Pages decides whether
                // to show it.
                _onlinePage = new EtherCATOnlinePage();
                _onlinePage.ConnectorEditorFrame = this.ConnectorEditorFrame;
                _onlinePage.ConnectorId = this.ConnectorId;
                _onlinePage.Editor = this;
                _onlinePage.Reload();
                _veltebexCustomizedPage = new EtherCATVeltebexCustomizedPage();
                _veltebexCustomizedPage.ConnectorEditorFrame = this.ConnectorEditorFrame;
                _veltebexCustomizedPage.ConnectorId = this.ConnectorId;
                _veltebexCustomizedPage.Editor = this;
                _veltebexCustomizedPage.Reload();
            }
            catch (Exception exc)
            {
                AP.Deps.Engine.MessageService.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Writes back the slave page, the simple process data page and the active SDO page, chosen
        /// by the same flags Reload set. The FMMU/sync, expert process data and online pages are
        /// not saved here. Reload must have run first, because the page fields are used without
        /// null checks.
        /// </summary>
        public override void Save(bool bCommit)
        {
            _slavePage.Save(bCommit);
            _pdslavesimplePage.Save(bCommit);

            if (bAnalog && !bAnaOut)
                _AnaSdoPage.Save(bCommit);
            else if (!bAnalog && bAnaOut)
                _AnaOutSdoPage.Save(bCommit);
            else
                _sdoPage.Save(bCommit);
        }

        /// <summary>
        /// 1. find the Ethercat Device
        /// 2. find the Connector with Modules != empty
        /// 3. check if Module is the whole Ethercat Master
        /// 4. check if the FoundDevice is the top of the hierarchy, if not go one level down
        /// </summary>
        /// <returns>The master connector, or null if none is found</returns>
        internal IConnector GetConnectorMaster()
        {
            // projectHandle and objectGuid identify this connector's own object, and childGuid
            // holds the first module plugged into its adapters.
            int projectHandle = -1;
            Guid objectGuid = Guid.Empty;
            Guid childGuid = Guid.Empty;

            // Only vertical connectors are followed; a missing or horizontal connector gives null.
            IConnector prodconnector = ConnectorEditorFrame.GetConnector(this.ConnectorId, false);

            if (prodconnector == null)
                return null;

            if (prodconnector.ConnectorRole == ConnectorRole.Horizontal)
                return null;

            Debug.Assert(prodconnector != null);
            Debug.Assert(prodconnector.ConnectorRole == ConnectorRole.Vertical);

            try
            {
                IMetaObject metaObject;
                IDeviceObject productDevice;

                if (prodconnector.ConnectorRole == ConnectorRole.Horizontal)
                {
                    // Input is a root device (child of PLC)
                    IDeviceObject runningDeviceObject = ConnectorEditorFrame.GetAssociatedDeviceObject(false);
                    foreach (IConnector connectorID in runningDeviceObject.Connectors)
                    {
                        if (connectorID.ConnectorId == prodconnector.HostPath)
                        {
                            return connectorID;
                        }
                    }

                    return null;
                }
                else
                {
                    // Input is a vertical connector (child inside another device)
                    // Get Guid of the sheetype itself
                    if (prodconnector is IExplicitConnector)
                    {
                        objectGuid = (prodconnector as IExplicitConnector).MetaObject.ObjectGuid;
                        projectHandle = (prodconnector as IExplicitConnector).MetaObject.ProjectHandle;
                    }
                    else
                    {
                        //direct inside the Ethercat Master
                        objectGuid = ConnectorEditorFrame.GetAssociatedDeviceObject(false).MetaObject.ObjectGuid;
                        projectHandle = ConnectorEditorFrame.GetAssociatedDeviceObject(false).MetaObject.ProjectHandle;
                    }

                    // Only the first module of the first adapter that has modules is taken. With
                    // no modules there is no parent to find, so the result is null.
                    foreach (IAdapter adapter in prodconnector.Adapters)
                    {
                        int modulesCount = adapter.ModulesCount;
                        if (modulesCount > 0)
                        {
                            childGuid = adapter.Modules[0];
                            break;
                        }
                    }

                    if (childGuid == Guid.Empty)
                    {
                        return null;
                    }

                    // This is the direct child of the Ethercat master or the Ethercat Combi-Slave, this object is being produced if vertical connector is inside a Ethercat Combi-Slave Device
                    metaObject = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, childGuid);

                    // if inside the Ethercat combi-slave, then the inner connectors of the slave would be iterated to get the parent
                    if (metaObject.Object is IExplicitConnector)
                    {
                        return metaObject.Object as IExplicitConnector;
                    }

                    // Ethercat Master and Ethercat Combi-Slave both use the same Module Type, we refine it here Ethercat Master...
                    productDevice = metaObject.Object as IDeviceObject;
                    foreach (IConnector connector in productDevice.Connectors)
                    {
                        if (connector.ConnectorRole == ConnectorRole.Horizontal)
                        {
                            foreach (var adapter in connector.Adapters)
                            {
                                if (Array.IndexOf(((IAdapter)adapter).Modules, objectGuid) >= 0 && connector.ModuleType == ETCConstants.MASTER_TYPE)
                                {
                                    return connector;
                                }
                            }
                        }
                    }
                    // Ethercat Combi-Slave...
                    metaObject = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, metaObject.ParentObjectGuid);
                    if (metaObject.Object is IExplicitConnector)
                    {
                        return metaObject.Object as IExplicitConnector;
                    }
                    productDevice = metaObject.Object as IDeviceObject;
                    foreach (IConnector connector in productDevice.Connectors)
                    {
                        if (connector.ConnectorRole == ConnectorRole.Horizontal)
                        {
                            foreach (var adapter in connector.Adapters)
                            {
                                if (Array.IndexOf(((IAdapter)adapter).Modules, childGuid) >= 0 && connector.ModuleType == ETCConstants.MASTER_TYPE)
                                {
                                    return connector;
                                }
                            }
                        }
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Login and logout ask the frame to rebuild the pages, because Pages shows the online page
        /// only while OnlineApplication is set. Frames that do not implement
        /// IParameterSetEditorFrame2 are not updated.
        /// </summary>
        internal override void OnlineMgr_AfterApplicationLogin(object sender, OnlineEventArgs e)
        {
            if (this.ConnectorEditorFrame is IParameterSetEditorFrame2)
            {
                ((IParameterSetEditorFrame2)this.ConnectorEditorFrame).UpdatePages(this);
            }
        }
        internal override void OnlineMgr_AfterApplicationLogout(object sender, OnlineEventArgs e)
        {
            if (this.ConnectorEditorFrame is IParameterSetEditorFrame2)
            {
                ((IParameterSetEditorFrame2)this.ConnectorEditorFrame).UpdatePages(this);
            }
        }
        /// <summary>
        /// Set and Get isHidden
        /// </summary>
        /// <returns>Get isHidden</returns>
        public bool IsHidden
        {
            get
            {
                return isHidden;
            }
            set
            {
                isHidden = value;
            }
        }

        /// <summary>
        /// Indicates whether the modular device profile of the device needs an update
        /// </summary>
        /// <returns>Get _bNeedMDPUpdate</returns>
        internal bool NeedMDPUpdate
        {
            get
            {
                return _bNeedMDPUpdate;
            }
            private set
            {
                _bNeedMDPUpdate = value;
            }
        }

        /// <summary>
        /// Marks the modular device profile update as pending
        /// </summary>
        internal void PerformPendingUpdate()
        {
            // Only sets the flag; no update happens until ExecuteDeferredMDPUpdate runs.
            NeedMDPUpdate = true;
        }

        /// <summary>
        /// Execute the deferred MDP update
        /// </summary>
        internal void ExecuteDeferredMDPUpdate()
        {
            // The flag is cleared before the manager call, so it stays cleared even if that call
            // throws.
            NeedMDPUpdate = false;

            IDeviceObject deviceObject = ConnectorEditorFrame.GetAssociatedDeviceObject(true);

            ModularDeviceManager.Instance.PerformPendingUpdate(deviceObject);
        }

    }
}
