/*
 * Shows and edits the safety settings of one EtherCAT connector in an editor page. The FSoE
 * address and user version are bound to the connector's host parameters. When the associated
 * device has a connector of module type 1067, a second panel lets the user download, upload or
 * delete the safety project, read diagnosis, view the version history and manage the user list
 * through a helper object. Reload creates that helper and the tree models, so it has to run before
 * the handle exists, because EnableGroups and OnHandleDestroyed dereference the helper. After
 * that, frame parameter changes reload the page on the next paint, login and logout events
 * re-enable the online controls, and asynchronous read callbacks fill the diagnosis and user
 * trees.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Compiler;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.Core.PlcLogicObject;
using _3S.ElreVia.LegacyOnlineManager;
using _3S.ElreVia.OnlineUI;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.EthercatModularDevice;
using _3S.ElreVia.Ethercat.Controls;
using _3S.ElreVia.Controls.Controls;
using _3S.ElreVia.Ethercat.Safety;
using Evsatro.CYTATRO;

namespace _3S.ElreVia.Ethercat
{
	public class EtherCATSafetyParameterPage : UserControl, IEditorPage3, IEditorPage2, IEditorPage, IEditorPageAppearance2, IEditorPageAppearance
	{
		/// <summary>
		/// User name used when no user is selected before a download or delete, and as the name for
		/// user index 0 in the version history.
		/// </summary>
		public static readonly string stAdmin = "Administrator";
		
		private int            _ConnectorId;
		private IConnectorEditorFrame _ParentFrame;
		private EthercatBaseEditor _editor;
		/// <summary>
		/// Set by the frame's ParameterChanged event and consumed by the Paint handler, which then
		/// runs Reload.
		/// </summary>
		private bool _bReload;
		/// <summary>
		/// True while Reload writes into the numeric controls, so their ValueChanged handlers do
		/// not write those values back into the connector parameters.
		/// </summary>
		private bool _bReloadActive;
		private DiagnosisModel _diagmodel;
		/// <summary>
		/// A DiagnosisModel also serves as the user list; the position of a node is the user index
		/// sent to the device.
		/// </summary>
		private DiagnosisModel _usermodel;
		/// <summary>
		/// Created anew by every Reload and used by all device operations; OnHandleDestroyed closes
		/// its service.
		/// </summary>
		private EL6900Project _el6900updown;
		/// <summary>
		/// Records whether the login and logout handlers are attached to the legacy online manager,
		/// so OnDeviceUpdated neither attaches twice nor detaches handlers that were never added.
		/// </summary>
		private bool _attachedToLegacyOnlineMgr;

		private IContainer components;
		private NumericUpDownWarning _numFSoEAddress;
		private Label label1;
		private GroupBox groupBox1;
		private GroupBox _grpSafety;
		private Button _btDownloadEL6900;
		private Panel panel1;
		private Panel _panelDownload;
		private Panel _panelParameters;
		private Button _btUpload;
		private Button _btHistory;
		private NumericUpDownWarning _numVersion;
		private Label label2;
		private Button _btReadDiagnosis;
		private TreeTableView _diagnosisListView;
		private GroupBox _grpDiagnosis;
		private GroupBox _grpUserAdmin;
		private Button _btChangePassword;
		private Button _btDeleteUser;
		private Button _btAddUser;
		private Button _btUploadUser;
		private TreeTableView _userListView;
		private Button _btRestoreMode;
		private Button _btDelete;

		/// <summary>
		/// Only builds the controls; ConnectorEditorFrame, ConnectorId and Editor must be assigned
		/// before Reload can run.
		/// </summary>
		public EtherCATSafetyParameterPage()
		{
			InitializeComponent();
		}

		#region [Properties]
		public IConnectorEditorFrame ConnectorEditorFrame
		{
			get
			{
				return _ParentFrame;
			}
			set
			{
				// A null assignment only removes the ParameterChanged handler; _ParentFrame keeps
				// the old frame, so the getter still returns it.
				if (value == null)
				{
					if (_ParentFrame != null)
					{
						_ParentFrame.ParameterChanged -= _ehParameterChanged;
					}
				}
				else
				{
					_ParentFrame = value;
					_ParentFrame.ParameterChanged += _ehParameterChanged;
				}
			}
		}
		public int ConnectorId
		{
			get
			{
				return _ConnectorId;
			}
			set
			{
				_ConnectorId = value; 
			}
		}
		/// <summary>
		/// Reload uses it to find the master connector, and EnableGroups uses it to find the online
		/// application when no legacy online manager exists.
		/// </summary>
		internal EthercatBaseEditor Editor
		{
			get
			{
				return _editor;
			}
			set
			{
				_editor = value;
			}
		}
		#endregion
		
		#region [Event-Handling]
		private void _ehParameterChanged(object sender, ParameterChangedEventArgs e)
		{
			// Only marks the page as stale; the reload waits for the next Paint so that a burst of
			// parameter changes costs one reload.
			_bReload = true;
		}
		
		#endregion
		public void Reload()
		{
			// Suppresses the write-back in the ValueChanged handlers while the controls are being
			// filled; the finally block clears it again.
			_bReloadActive = true;
			IDeviceObject pDevice = this.GetHost().Object as IDeviceObject;
			// A fresh helper is built for the current frame object and host device, replacing any
			// earlier one.
			_el6900updown = new EL6900Project(this, ConnectorEditorFrame.Editor.ObjectGuid, pDevice);

			try
			{
				// Both trees get new, empty models, so any diagnosis or user list shown before is
				// dropped on reload.
				_diagmodel = new DiagnosisModel(this._diagnosisListView);
				_diagnosisListView.Model = _diagmodel;

				_usermodel = new DiagnosisModel(this._userListView);
				_userListView.Model = _usermodel;

				// The device panel starts hidden and becomes visible only if one of the associated
				// device's connectors has module type 1067.
				_panelDownload.Visible = false;
				IDeviceObject pDeviceObject = ConnectorEditorFrame.GetAssociatedDeviceObject(false);
				if (pDeviceObject != null)
				{
					foreach (IConnector pConnector in pDeviceObject.Connectors)
					{
						if (pConnector.ModuleType == 1067)
						{
							_panelDownload.Visible = true;
						}
					}
				}
				if (_panelDownload.Visible)
				{
					// The helper's master GUID and slave address are filled only when the device
					// panel is shown and a master connector exists.
					IConnector pConnecorMaster = _editor.GetConnectorMaster();
					if (pConnecorMaster != null)
					{
						IMetaObject pMetaObject = pConnecorMaster.GetDeviceObject().MetaObject;
						if (pMetaObject != null)
						{
							_el6900updown.Services.MasterGuid = pMetaObject.ObjectGuid;
						}
				
						bool isAutoConfig = false;
						if (pConnecorMaster.HostParameterSet.Contains(ETCConstants.ETC_AUTOCONFIG))
						{
							IParameter pParameter = pConnecorMaster.HostParameterSet.GetParameter(ETCConstants.ETC_AUTOCONFIG);

							if (!String.IsNullOrEmpty(pParameter.Value))
							{
								int param;
								Int32.TryParse(pParameter.Value, out param);
								// Bit 0 of the parameter selects automatic addressing. For
								// example, "3" gives 3 & 1 = 1, which means auto config, and "2"
								// gives 0. Text that does not parse leaves param at 0, which means
								// not auto config.
								isAutoConfig = (param & 1) != 0;
							}
				
							if (isAutoConfig)
							{
								IMetaObject pModuleMeta = ConnectorEditorFrame.GetAssociatedDeviceObject(false).MetaObject;
								if (pModuleMeta != null)
								{
									// With automatic addressing, the slave address is the
									// helper-computed auto address of the module plus 1001,
									// truncated to 16 bits.
									_el6900updown.Services.SlaveAddress = (ushort)(ETCHelper.CalculateAutoAddress( pModuleMeta.ObjectGuid, pModuleMeta.ProjectHandle) + 1001);
								}
							}
							else
							{
								IConnector pConnector = ConnectorEditorFrame.GetConnector(ConnectorId, false);
								if (pConnector.HostParameterSet.Contains(ETCConstants.ETC_PHYSADRPARAADR))
								{
									string param = pConnector.HostParameterSet.GetParameter(ETCConstants.ETC_PHYSADRPARAADR).Value;
									if (!String.IsNullOrEmpty(param))
									{
										ushort iaddress = 0;
										// A value that does not parse leaves iaddress at 0 after
										// TryParse, and that 0 is still assigned as the slave
										// address.
										UInt16.TryParse(param, out iaddress);
										_el6900updown.Services.SlaveAddress = iaddress;
									}
								}
							}
						}
					}
				}
				// The control ranges are set before the parameter values are loaded, because the
				// range check below compares against these limits.
				_numFSoEAddress.Minimum = 1;
				_numFSoEAddress.Maximum = 65534;

				_numVersion.Minimum = 1;
				_numVersion.Maximum = 65534;

				IConnector pSafetyConnector = ConnectorEditorFrame.GetConnector(ConnectorId, false);
				if (pSafetyConnector != null && pSafetyConnector.HostParameterSet.Contains(ETCConstants.ETC_FSOE_ADDRESS))
				{
					IParameter pParameter = pSafetyConnector.HostParameterSet.GetParameter(ETCConstants.ETC_FSOE_ADDRESS);
					if (!String.IsNullOrEmpty(pParameter.Value))
					{
						uint val;
						UInt32.TryParse(pParameter.Value, out val);
						// Only values from 1 to 65534 are applied. A value of 0, a value that does
						// not parse (TryParse gives 0) or a value such as 70000 leaves the control
						// at its current value.
						if (val >= _numFSoEAddress.Minimum && val <= _numFSoEAddress.Maximum)
						{
							_numFSoEAddress.Value = val;
						}
					}
					// Reads the user version only when the FSoE address parameter exists. Unlike
					// that parameter, the user version may be missing, so it is checked for null.
					pParameter = pSafetyConnector.HostParameterSet.GetParameter(ETCConstants.ETC_FSOE_USERVERSION);
					if (pParameter != null && !String.IsNullOrEmpty(pParameter.Value))
					{
						uint val;
						UInt32.TryParse(pParameter.Value, out val);
						if (val >= _numVersion.Minimum && val <= _numVersion.Maximum)
						{
							_numVersion.Value = val;
						}
					}
				}

				// Updates the enabled state right away for the current online state, using the
				// helper that was just created.
				EnableGroups();

				// The user buttons stay disabled until a user list has been read from the device
				// (UploadUseCallback) and a node is selected.
				_btAddUser.Enabled = false;
				_btDeleteUser.Enabled = false;
				_btChangePassword.Enabled = false;
			}
			finally
			{
				// Runs even if Reload throws, so later user edits are written to the parameters
				// again.
				_bReloadActive = false;
			}
		}
		
		/// <summary>
		/// Nothing needs saving here: both numeric controls write their values straight into the
		/// connector parameters when they change.
		/// </summary>
		public void Save(bool bCommit)
		{
			return;
		}

		/// <summary>
		/// Subscribes to online events only once a handle exists; OnHandleDestroyed removes the
		/// same handlers.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			APEnvironment.OnlineMgr.ApplicationStateChanged += OnApplicationStateChanged;
			APEnvironment.OnlineMgr.AfterApplicationLogin += OnlineMgr_AfterApplicationLogin;
			APEnvironment.OnlineMgr.AfterApplicationLogout += OnlineMgr_AfterApplicationLogout;

			IDeviceObject device = this.GetHost().Object as IDeviceObject;

			// hook up to legacy online events, if applicable
			if (CustomizedOnlineHelper.HasCustomizedOnlineFunctionality(device))
			{
				ILegacyOnlineManager _OnlineManager = APEnvironment.LegacyOnlineMgrOrNull;
				if (_OnlineManager != null)
				{
					_OnlineManager.AfterDeviceLogin += OnCustomizedOnlineManagerAfterDeviceLogin;
					_OnlineManager.AfterDeviceLogout += OnCustomizedOnlineManagerAfterDeviceLogout;
					_attachedToLegacyOnlineMgr = true;

					if (_OnlineManager.IsOnline(device.MetaObject.ObjectGuid))
					{
						EnableGroups();
					}
				}
			}
			APEnvironment.DeviceMgr.DeviceUpdated += OnDeviceUpdated;
			base.OnHandleCreated (e);
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			base.OnHandleDestroyed (e);
			// Ends the helper's service before unsubscribing; the helper must exist, which Reload
			// ensures.
			this._el6900updown.CloseService();
			APEnvironment.OnlineMgr.ApplicationStateChanged -= OnApplicationStateChanged;
			APEnvironment.OnlineMgr.AfterApplicationLogin -= OnlineMgr_AfterApplicationLogin;
			APEnvironment.OnlineMgr.AfterApplicationLogout -= OnlineMgr_AfterApplicationLogout;

			ILegacyOnlineManager _OnlineManager = APEnvironment.LegacyOnlineMgrOrNull;
			if (_OnlineManager != null)
			{
				// Removing a handler that was never added leaves a .NET event unchanged, so this
				// detaches without checking _attachedToLegacyOnlineMgr.
				_OnlineManager.AfterDeviceLogin -= OnCustomizedOnlineManagerAfterDeviceLogin;
				_OnlineManager.AfterDeviceLogout -= OnCustomizedOnlineManagerAfterDeviceLogout;
				_attachedToLegacyOnlineMgr = false;
			}

			
			APEnvironment.DeviceMgr.DeviceUpdated -= OnDeviceUpdated;
		}

		private void OnApplicationStateChanged(object sender, OnlineEventArgs e)
		{
			// Ignores state changes for objects that the online manager does not resolve to an
			// application.
			if ((APEnvironment.OnlineMgr.GetApplication(e.GuidObject) == null))
				return;
		
			EnableGroups();
		}	

		private void OnlineMgr_AfterApplicationLogin(object sender, OnlineEventArgs e)
		{
			EnableGroups();
		}

		private void OnlineMgr_AfterApplicationLogout(object sender, OnlineEventArgs e)
		{
			EnableGroups();
		}

		private void OnCustomizedOnlineManagerAfterDeviceLogin(object sender, LegacyOnlineEventArgs e)
		{
			EnableGroups();
		}

		private void OnCustomizedOnlineManagerAfterDeviceLogout(object sender, LegacyOnlineEventArgs e)
		{
			EnableGroups();
		}

		/// <summary>
		/// Reacts only to updates of this page's own host device. It attaches or detaches the
		/// legacy handlers when the device gains or loses customized online functionality, then
		/// refreshes the enabled state.
		/// </summary>
		private void OnDeviceUpdated(object sender, DeviceEventArgs e)
		{
			IMetaObject host = this.GetHost();
			if (host != null && host.ObjectGuid == e.ObjectGuid)
			{
				IDeviceObject device = host.Object as IDeviceObject;

				ILegacyOnlineManager _OnlineManager = APEnvironment.LegacyOnlineMgrOrNull;
				if (CustomizedOnlineHelper.HasCustomizedOnlineFunctionality(device))
				{
					if (!_attachedToLegacyOnlineMgr && _OnlineManager != null)
					{
						_OnlineManager.AfterDeviceLogin += new AfterLoginEventHandler(OnCustomizedOnlineManagerAfterDeviceLogin);
						_OnlineManager.AfterDeviceLogout += new AfterLogoutEventHandler(OnCustomizedOnlineManagerAfterDeviceLogout);
						_attachedToLegacyOnlineMgr = true;
					}
				}
				else if (_attachedToLegacyOnlineMgr)
				{
					_OnlineManager.AfterDeviceLogin -= new AfterLoginEventHandler(OnCustomizedOnlineManagerAfterDeviceLogin);
					_OnlineManager.AfterDeviceLogout -= new AfterLogoutEventHandler(OnCustomizedOnlineManagerAfterDeviceLogout);
					_attachedToLegacyOnlineMgr = false;
				}

				EnableGroups();
			}
		}

		/// <summary>
		/// Decides whether the device-facing controls may be used. With a legacy online manager,
		/// the host device must be online. Otherwise, the editor's online application must exist
		/// and be in the run state. In both cases, the helper's generate and compare commands must
		/// be registered.
		/// </summary>
		private void EnableGroups()
		{
			bool isDeviceOnline = false;
			if (APEnvironment.LegacyOnlineMgrOrNull != null)
			{
				IMetaObject host = this.GetHost();
				isDeviceOnline = APEnvironment.LegacyOnlineMgrOrNull.IsOnline(host.ObjectGuid);
			}
			else
			{
				Guid guidApp = Guid.Empty;
				try
				{
					if (_editor != null)
					{
						guidApp = _editor.OnlineState.OnlineApplication;
					}
					if (guidApp != Guid.Empty && APEnvironment.OnlineMgr.GetApplication(guidApp).ApplicationState == ApplicationState.run)
					{
						isDeviceOnline = true;
					}
				}
				catch {}
			}
			
			// If either command GUID is not registered with the command manager, every device
			// control stays disabled even when the device is online.
			if (((ICommandManager3)APEnvironment.Engine.CommandManager).GetCommand(_el6900updown.GUIDGENERATEEL6900) == null
				|| ((ICommandManager3)APEnvironment.Engine.CommandManager).GetCommand(_el6900updown.GUIDCOMPAREEL6900) == null)
			{
				isDeviceOnline = false;
			}

			this._btDownloadEL6900.Enabled = isDeviceOnline;
			this._btUpload.Enabled = isDeviceOnline;
			this._btDelete.Enabled = isDeviceOnline;
			this._btHistory.Enabled = isDeviceOnline;
			this._grpDiagnosis.Enabled = isDeviceOnline;
			// Disabling the user administration group greys out its buttons; inside it, the user
			// buttons are also enabled or disabled one by one by the selection and callback logic.
			this._grpUserAdmin.Enabled = isDeviceOnline;
		}

		
		/// <summary>
		/// Resolves the host device's meta object through the connector. It returns null if the
		/// frame, the connector (or its IConnector3 form), the host device or its meta object is
		/// missing.
		/// </summary>
		private IMetaObject GetHost()
		{
			if (ConnectorEditorFrame == null)
				return null;
			IConnector3 pConnector = ConnectorEditorFrame.GetConnector(ConnectorId, false) as IConnector3;
			if (pConnector == null)
				return null;
			IDeviceObject pDeviceObject = pConnector.GetHost();
			if (pDeviceObject == null || pDeviceObject.MetaObject == null)
				return null ;
			return pDeviceObject.MetaObject;
		}
		
		#region IEditorPage implementation
		public string PageIdentifier
		{
			get
			{
				// Fixed identifier under which the editor frame knows this page.
				return "EthercatSafetyPage";
			}
		}
		
		public Control Control
		{
			get
			{
				return this;
			}
		}
		
		public Icon Icon
		{
			get
			{
				return null;
			}
		}
		
		public string PageName
		{
			get
			{
				return Evsatro.CYTATRO.Strings.SafetyParameterPageName;
			}
		}
		#endregion
		
		#region Implementation of FSoEParameterPage
		/// <summary>
		/// Writes the new address into the connector that is fetched for modification (true). It
		/// writes nothing if the FSoE address parameter does not exist; unlike the user version,
		/// this parameter is never created here.
		/// </summary>
		private void _numFSoEAddress_ValueChanged(object sender, EventArgs e)
		{
			if (!_bReloadActive)
			{
				IConnector pConnector = ConnectorEditorFrame.GetConnector(ConnectorId, true);
				if (pConnector != null && pConnector.HostParameterSet.Contains(ETCConstants.ETC_FSOE_ADDRESS))
				{
					pConnector.HostParameterSet.GetParameter(ETCConstants.ETC_FSOE_ADDRESS).Value = _numFSoEAddress.Value.ToString();
				}
			}
		}
		private void SafetyParameterPage_Paint(object sender, PaintEventArgs e)
		{
			// The flag is cleared before Reload, so a parameter change raised while Reload runs
			// sets it again and triggers one more reload on a later paint.
			if (_bReload)
			{
				_bReload = false;
				Reload();
			}
		}
		private void _btDownloadEL6900_Click(object sender, EventArgs e)
		{
			string name = EtherCATSafetyParameterPage.stAdmin;
			byte index = 0;
			// The selected user's name and list position are sent instead of the administrator
			// defaults; the position is narrowed to a byte.
			if (_userListView.SelectedNodes.Count > 0)
			{
				TreeTableViewNode treeN = _userListView.SelectedNodes[0];
                name = (_userListView.GetModelNode(treeN) as DiagnosisNode).Text;
				index = (byte)(_userListView.SelectedNodes[0].Index);
			}
			
			byte num = 0;
			IConnector connector = ConnectorEditorFrame.GetConnector(_ConnectorId, false) as IConnector;
			// The CRC slave count stays 0 when the parameter is missing or does not parse as a
			// byte.
			if (connector.HostParameterSet.Contains(ETCConstants.ETC_FSOE_NUMBEROFCRCSLAVES))
			{
				Byte.TryParse(connector.HostParameterSet.GetParameter(ETCConstants.ETC_FSOE_NUMBEROFCRCSLAVES).Value, out num);
			}
			
			// Address and version are narrowed to 16 bits; their control ranges (1 to 65534) keep
			// them within ushort.
			_el6900updown.StartDownload(ConnectorEditorFrame, this._ConnectorId, name, index,  (ushort)_numFSoEAddress.Value, (UInt16)_numVersion.Value, num);
		}
		#endregion

		#region Implementation of FSoEGlobalSettingsPage
		private void _btUpload_Click(object sender, EventArgs e)
		{
			// Starts an upload for the associated device object; the helper handles the result.
			_el6900updown.StartUpload(this.ConnectorEditorFrame.GetAssociatedDeviceObject(false));
		}
		#endregion
		
		#region [IEditorPage2]
		/// <summary>
		/// No standard editor commands are supported by this page.
		/// </summary>
		public bool CanExecuteStandardCommand(Guid commandGuid)
		{
			return false;
		}
		public void ExecuteStandardCommand(Guid commandGuid)
		{
			return;
		}
		public void Mark(long nPosition, int nLength, object tag)
		{
			return;
		}
		/// <summary>
		/// Moves the focus to the FSoE address field only when asked to select the position
		/// ETCConstants.SAFETYPOSITIONID; every other position is ignored.
		/// </summary>
		public void Select(long nPosition, int nLength)
		{
			if (nPosition == ETCConstants.SAFETYPOSITIONID)
			{
				_numFSoEAddress.Focus();
			}
		}
		public void UnmarkAll(object tag)
		{
			return;
		}
		/// <summary>
		/// Reports that nothing is selected: position and offset are -1 and length 0.
		/// </summary>
		public void GetSelection(out long lPosition, out short sOffset, out int nLength)
		{
			lPosition = -1;
			sOffset = -1;
			nLength = 0;
		}
		#endregion
		public bool HasOnlineMode
		{
			get
			{
				return true;
			}
		}

		#region EL6900 Implementation
		/// <summary>
		/// Requests index 0x2009 asynchronously; HistoryUploadFinished receives the result.
		/// </summary>
		private void _btHistory_Click(object sender, EventArgs e)
		{
			List<uint> listObjectIndex = new List<uint>();
			listObjectIndex.Add(0x2009);	//get complete index

			_el6900updown.StartReadCompleteIndex(ConnectorEditorFrame.GetAssociatedDeviceObject(false), new AsyncCallback(this.HistoryUploadFinished), listObjectIndex);
		}

		/// <summary>
		/// Turns each returned record of at least 10 bytes into a history row. Byte 0 is the user
		/// index, byte 1 is the slot key, bytes 2-5 are seconds since 1970-01-01, bytes 6-7 are the
		/// version and bytes 8-9 are the CRC. Multi-byte fields are read with BitConverter in
		/// machine byte order. For example, a record starting {0, 3, …} becomes slot 3 for the
		/// administrator. Slot 0 and any repeated slot are dropped, and the SortedList orders the
		/// rows by slot. The dialog opens even when there are no rows.
		/// </summary>
		void HistoryUploadFinished(IAsyncResult result)
		{
			SortedList<byte, VersionHistoryData> list = new SortedList<byte, VersionHistoryData>();
			if (result.AsyncState != null)
			{
				List<TwinCATSafetyData> listData = result.AsyncState as List<TwinCATSafetyData>;
				if (listData != null)
				{
					foreach (TwinCATSafetyData data in listData)
					{
						if (data.byData.Length >= 10)
						{
							VersionHistoryData user = new VersionHistoryData();

							if (data.byData[0] == 0)
							{
								user.stUserName = EtherCATSafetyParameterPage.stAdmin;
							}
							else if (_userListView.Nodes.Count > data.byData[0])
							{
								TreeTableViewNode nodeU = _userListView.Nodes[data.byData[0]];
								user.stUserName = (_userListView.GetModelNode(nodeU) as DiagnosisNode).Text;
							}
							else
							{
								user.stUserName = String.Format(SafetyStrings.Username, data.byData[0]);
							}

							System.DateTime dt = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
							user.Timestamp = dt.AddSeconds(BitConverter.ToUInt32(data.byData, 2));
							user.uiVersion = BitConverter.ToUInt16(data.byData, 6);
							user.uiCRC = BitConverter.ToUInt16(data.byData, 8);

							if (data.byData[1] != 0 && !list.ContainsKey((byte)data.byData[1]))
							{
								list.Add((byte)data.byData[1], user);
							}
						}
					}
				}
			}

			VersionHistoryForm frm = new VersionHistoryForm(list);
			frm.ShowDialog();
		}

		/// <summary>
		/// Stores the version in the connector parameter, which is fetched for modification. The
		/// WORD parameter is created if missing. When the parameter supports IParameter5, its
		/// download flag is cleared.
		/// </summary>
		private void _numVersion_ValueChanged(object sender, EventArgs e)
		{
			if (!_bReloadActive)
			{
				IConnector pConnector = ConnectorEditorFrame.GetConnector(ConnectorId, true);
				if (pConnector != null)
				{
					IParameter pParameter = pConnector.HostParameterSet.GetParameter(ETCConstants.ETC_FSOE_USERVERSION);
					if (pParameter == null)
					{
						pParameter = pConnector.HostParameterSet.AddParameter(ETCConstants.ETC_FSOE_USERVERSION, "FSoE User Version", AccessRight.None, AccessRight.None, ChannelType.None, "std:WORD");
					}

					if (pParameter != null)
					{
						if (pParameter is IParameter5)
						{
							((pParameter as IParameter5) as IParameter4).SetDownload(false);
						}
						pParameter.Value = _numVersion.Value.ToString();
					}
				}
			}
		}

		/// <summary>
		/// Requests five indices in one call. 0x2010 is listed before 0x2110 because the callback
		/// matches the 0x2110 entries against values collected from 0x2010.
		/// </summary>
		private void _btReadDiagnosis_Click(object sender, EventArgs e)
		{
			List<uint> listObjectIndex = new List<uint>();
			listObjectIndex.Add(0x2010);
			listObjectIndex.Add(0x2110);
			listObjectIndex.Add(0x2120);
			listObjectIndex.Add(0x2130);
			listObjectIndex.Add(0xF100);

			//get Diagnosis
			_el6900updown.StartReadCompleteIndex(ConnectorEditorFrame.GetAssociatedDeviceObject(false), new AsyncCallback(this.DiagnosisDataCallback), listObjectIndex);
		}

		/// <summary>
		/// Rebuilds the diagnosis tree from the returned items. If no result state arrives, the
		/// tree just stays empty. A DiagOK root node is added only when no item reported an error.
		/// </summary>
		void DiagnosisDataCallback(IAsyncResult result)
		{
			_diagmodel.Clear();

			if (result.AsyncState != null)
			{
				bool isErrorOccurred = false;

				List<TwinCATSafetyData> listData = result.AsyncState as List<TwinCATSafetyData>;

				// Maps each sub-index to the 16-bit value taken from an 0x2010 item; 0x2110 items
				// use it to label their connection node.
				Dictionary<byte, UInt16> dictDCS = new Dictionary<byte, UInt16>();

				foreach (TwinCATSafetyData data in listData)
				{
					switch (data.usIndex)
					{
						case 0x2010:
							if (data.byData.Length > 21)
							{
								// Little-endian from bytes 20 and 21. For example, 0x34 and 0x12
								// give 0x34 + 0x12 * 0x100 = 0x1234.
								UInt16 usDeviceDCS = (UInt16)(data.byData[20] + (data.byData[21] * 0x100));
								dictDCS.Add(data.bySubIndex, usDeviceDCS);
							}
							break;
						case 0x2110:
							if (data.byData.Length > 1)
							{
								// The low nibble of byte 1 is an error code, and the high bits are
								// flags. Example: 0x94 sets flag 0x80 (master has no process data)
								// and 0x10 (slave side); its nibble is 4, so a slave-error node
								// with a wrong-CRC child is added. A state of 0, or a sub-index
								// with no 0x2010 entry, adds nothing.
								byte connectionState = (byte)(data.byData[1] & 0x0F);
								byte devstate = (byte)(data.byData[1]);

								if (devstate != 0 && dictDCS.ContainsKey(data.bySubIndex))
								{
									DiagnosisNode nodeDiag = this._diagmodel.AdRootNode(String.Format(SafetyStrings.DiagFSoEConnection, dictDCS[data.bySubIndex]));
									isErrorOccurred = true;

									if ((devstate & 0x20) != 0)
										_diagmodel.AddChildNode(SafetyStrings.DiagSlaveNoProcessData, nodeDiag);
									if ((devstate & 0x40) != 0)
										_diagmodel.AddChildNode(SafetyStrings.DiagConnectionInStartup, nodeDiag);
									if ((devstate & 0x80) != 0)
										_diagmodel.AddChildNode(SafetyStrings.DiagMasterNoProcessData, nodeDiag);
									// Bit 0x10 decides whether the error node is labelled as a
									// master error or a slave error; nibble 0xd and unknown codes
									// add that node without a child.
									if (connectionState != 0)
									{
										DiagnosisNode nodeState = null;
										if ((devstate & 0x10) == 0)
											nodeState = _diagmodel.AddChildNode(SafetyStrings.DiagMasterError, nodeDiag);
										else
											nodeState = _diagmodel.AddChildNode(SafetyStrings.DiagSlaveError, nodeDiag);

										switch (connectionState)
										{
											case 0x1:
												_diagmodel.AddChildNode(SafetyStrings.DiagNotAllowedCommand, nodeState);
												break;
											case 0x2:
												_diagmodel.AddChildNode(SafetyStrings.DiagUnknownCommand, nodeState);
												break;
											case 0x3:
												_diagmodel.AddChildNode(SafetyStrings.DiagWrongConnectionID, nodeState);
												break;
											case 0x4:
												_diagmodel.AddChildNode(SafetyStrings.DiagWrongCRC, nodeState);
												break;
											case 0x5:
												_diagmodel.AddChildNode(SafetyStrings.DiagWachdogExpired, nodeState);
												break;
											case 0x6:
												_diagmodel.AddChildNode(SafetyStrings.DiagWrongFSoEAddress, nodeState);
												break;
											case 0x7:
												_diagmodel.AddChildNode(SafetyStrings.DiagWrongData, nodeState);
												break;
											case 0x8:
												_diagmodel.AddChildNode(SafetyStrings.DiagWrongLengthCommParam, nodeState);
												break;
											case 0x9:
												_diagmodel.AddChildNode(SafetyStrings.DiagWrongCommParam, nodeState);
												break;
											case 0xa:
												_diagmodel.AddChildNode(SafetyStrings.DiagWrongLengthUserParam, nodeState);
												break;
											case 0xb:
												_diagmodel.AddChildNode(SafetyStrings.DiagWrongUserParam, nodeState);
												break;
											case 0xc:
												_diagmodel.AddChildNode(SafetyStrings.DiagUnexpectedSessionCommand, nodeState);
												break;
											case 0xd: //connection working
												break;
											default:
												break;
										}
									}
								}
							}
							break;
						case 0x2120:
							{ //safe function status
								// Byte 0 is a state from 1 to 5, shown with its number; state 4
								// counts as an error, and any other value adds no node.
								byte POUState = data.byData[0];

								string stateOfPOU = String.Empty;
								switch (POUState)
								{
									case 1:
										stateOfPOU = SafetyStrings.DiagRun;
										break;
									case 2:
										stateOfPOU = SafetyStrings.DiagStop;
										break;
									case 3:
										stateOfPOU = SafetyStrings.DiagSafe;
										break;
									case 4:
										stateOfPOU = SafetyStrings.DiagError;
										isErrorOccurred = true;
										break;
									case 5:
										stateOfPOU = SafetyStrings.DiagReset;
										break;
								}

								if (!String.IsNullOrEmpty(stateOfPOU))
								{
									_diagmodel.AdRootNode(String.Format(SafetyStrings.DiagSafePOUStatus, data.bySubIndex, stateOfPOU, POUState));
								}
								break;
							}
						case 0x2130: //function block status
							{
								// Byte 0 is the block type and byte 1 its state; bytes 2-3 hold
								// error info read in machine byte order. A node appears only when
								// both the type and the state are among the listed codes; state 4
								// still counts as an error even when the type is unknown.
								byte FBTyp = data.byData[0];
								byte FBState = data.byData[1];

								string typeOfFB = String.Empty;
								switch (FBTyp)
								{
									case 11:
										typeOfFB = SafetyStrings.DiagFBEStop;
										break;
									case 12:
										typeOfFB = SafetyStrings.DiagFBMon;
										break;
									case 13:
										typeOfFB = SafetyStrings.DiagFBAnd;
										break;
									case 14:
										typeOfFB = SafetyStrings.DiagFBOr;
										break;
									case 15:
										typeOfFB = SafetyStrings.DiagFBDecoupler;
										break;
									case 16:
										typeOfFB = SafetyStrings.DiagFBMode;
										break;
									case 20:
										typeOfFB = SafetyStrings.DiagFBTwoHand;
										break;
									case 21:
										typeOfFB = SafetyStrings.DiagFBEDM;
										break;
									case 22:
										typeOfFB = SafetyStrings.DiagFBMuting;
										break;
									case 23:
										typeOfFB = SafetyStrings.DiagFBRS;
										break;
									case 24:
										typeOfFB = SafetyStrings.DiagFBSR;
										break;
									case 25:
										typeOfFB = SafetyStrings.DiagFBTof;
										break;
									case 26:
										typeOfFB = SafetyStrings.DiagFBTon;
										break;
									case 27:
										typeOfFB = SafetyStrings.DiagFBCS;
										break;
								}

								string stateOfFB = String.Empty;
								switch (FBState)
								{
									case 1:
										stateOfFB = SafetyStrings.DiagRun;
										break;
									case 2:
										stateOfFB = SafetyStrings.DiagStop;
										break;
									case 3:
										stateOfFB = SafetyStrings.DiagSafe;
										break;
									case 4:
										stateOfFB = SafetyStrings.DiagError;
										isErrorOccurred = true;
										break;
									case 5:
										stateOfFB = SafetyStrings.DiagReset;
										break;
								}

								UInt16 ErrorInfo = BitConverter.ToUInt16(data.byData, 2);
                     
								if (!String.IsNullOrEmpty(typeOfFB) && !String.IsNullOrEmpty(stateOfFB))
								{
									_diagmodel.AdRootNode(String.Format(SafetyStrings.DiagFunctionBlock, data.bySubIndex, typeOfFB, stateOfFB, FBState, ErrorInfo));
								}
								break;
							}
						// Only sub-indices 1 (project state), 9 (input size mismatch) and 10
						// (output size mismatch) are shown; a non-zero byte 0 in 9 or 10 counts as
						// an error.
						case 0xF100:
							switch (data.bySubIndex)
							{
								case 0x01:
                            {
                               //Target state
                               String state = String.Empty;
                               switch (data.byData[0])
                               {
                                  case 0:
                                     state = SafetyStrings.DiagOffline;
                                     break;
                                  case 1:
                                     state = SafetyStrings.DiagRun;
                                     break;
                                  case 2:
                                     state = SafetyStrings.DiagStop;
                                     break;
                                  case 3:
                                     state = SafetyStrings.DiagStart;
                                     break;
                                  case 4:
                                     state = SafetyStrings.DiagRestore;
                                     break;
                                  case 7:
                                     state = SafetyStrings.DiagFault;
                                     isErrorOccurred = true;
                                     break;
                               }

                               if (!String.IsNullOrEmpty(state))
                               {
                                  _diagmodel.AdRootNode(String.Format(SafetyStrings.DiagProjectState, state, data.byData[0]));
                               }
                               break;
                            }
								case 0x09:
                            {
                               if (data.byData[0] != 0)
                               {
                                  _diagmodel.AdRootNode(SafetyStrings.DiagInputSizeMismatch);
                                  isErrorOccurred = true;
                               }
                               break;
                            }
								case 0x0A:
                            {
                               if (data.byData[0] != 0)
                               {
                                  _diagmodel.AdRootNode(SafetyStrings.DiagOutputSizeMismatch);
                                  isErrorOccurred = true;
                               }
                               break;
                            }
								default:
                            //parameter status -> skip
                            break;
							}
							break;
						default:
							break;
					}
				}
				if (!isErrorOccurred)
				{
					_diagmodel.AdRootNode(SafetyStrings.DiagOK);
				}
			}
		}

		/// <summary>
		/// Requests index 0x2008 asynchronously; UploadUseCallback rebuilds the user tree from the
		/// result.
		/// </summary>
		private void _btUploadUser_Click(object sender, EventArgs e)
		{
			List<uint> listObjectIndex = new List<uint>();
			listObjectIndex.Add(0x2008);

			//read user list
			_el6900updown.StartReadCompleteIndex(ConnectorEditorFrame.GetAssociatedDeviceObject(false), new AsyncCallback(this.UploadUseCallback), listObjectIndex);
		}

		/// <summary>
		/// Also the completion callback for AddUser and DeleteUser, so the list refreshes after
		/// each change. Each item yields a name of up to 16 bytes, ending at the first zero byte.
		/// An index past the array end throws; the catch leaves a space. So {'A','B'} gives "AB"
		/// followed by 14 spaces. An item starting with 0 adds no node.
		/// </summary>
		void UploadUseCallback(IAsyncResult result)
		{
			_usermodel.Clear();
			if (result.AsyncState != null)
			{
				List<TwinCATSafetyData> listData = result.AsyncState as List<TwinCATSafetyData>;
				foreach (TwinCATSafetyData data in listData)
				{
					string userName = String.Empty;
					for (int i = 0; i < 16; i++)
					{
						char c = ' ';
						try { if (data.byData[i] == 0) break; c = (char)data.byData[i]; }
						catch { }
						userName += c.ToString();
					}

					if (!String.IsNullOrEmpty(userName))
					{
						this._usermodel.AdRootNode(userName);
					}
				}
				// Adding is allowed only while the list holds fewer than 8 users; the selection is
				// reset, so delete and change password start disabled.
				if (this._userListView.Nodes.Count < 8)
				{
					this._btAddUser.Enabled = true;
				}
				this._btDeleteUser.Enabled = false;
				this._btChangePassword.Enabled = false;
			}
		}

		private void _btAddUser_Click(object sender, EventArgs e)
		{
			// The count check runs right after the request starts, so it sees the list as it was
			// before this add completes.
			_el6900updown.AddUser(ConnectorEditorFrame, _ConnectorId, new AsyncCallback(this.UploadUseCallback), (ushort)_numFSoEAddress.Value);
			if (this._userListView.Nodes.Count >= 8)
				this._btAddUser.Enabled = false;
		}

		private void _btDeleteUser_Click(object sender, EventArgs e)
		{
			if (_userListView.SelectedNodes.Count > 0)
			{
				//Delete User
				_el6900updown.DeleteUser(ConnectorEditorFrame, _ConnectorId, new AsyncCallback(this.UploadUseCallback), (ushort)_numFSoEAddress.Value,
					(byte)_userListView.SelectedNodes[0].Index);
			}
		}

		private void _btChangePassword_Click(object sender, EventArgs e)
		{
			if (_userListView.SelectedNodes.Count > 0)
			{
				TreeTableViewNode treeN = _userListView.SelectedNodes[0];
				// Sends the selected user's name and position; the helper handles the password
				// entry.
				string stName = (_userListView.GetModelNode(treeN) as DiagnosisNode).Text;

				_el6900updown.ChangePassword(ConnectorEditorFrame, _ConnectorId, 
					(ushort)_numFSoEAddress.Value, stName, (byte)(_userListView.SelectedNodes[0].Index));
			}
		}

		private void _userListView_SelectionChanged(object sender, EventArgs e)
		{
			if (_userListView.SelectedNodes.Count > 0)
			{
				// The first entry (index 0, shown as the administrator in the history) may have
				// its password changed but cannot be deleted.
				this._btDeleteUser.Enabled = (_userListView.SelectedNodes[0].Index != (int)0);
				this._btChangePassword.Enabled = true;
			}
			else
			{
				this._btChangePassword.Enabled = false;
				this._btDeleteUser.Enabled = false;
			}
		}

		/// <summary>
		/// Lists the logical devices of the safety application that have a SaveCRC parameter,
		/// pre-checked where it reads true, with the stored CRC slave count. On OK, it writes the
		/// count to the connector and the checked states to the chosen devices.
		/// </summary>
		private void _btRestoreMode_Click(object sender, EventArgs e)
		{
			RestoreMode dlg = new RestoreMode();

			IConnector pMasterConnector = ConnectorEditorFrame.GetConnector(_ConnectorId, false);
			IDeviceObject PMasterDeviceObject = pMasterConnector.GetDeviceObject();

			// The safety application is looked up from the stub of the device that owns this
			// connector.
			IMetaObject pFieldbus = EL6900Project.FindSafetyApplication(APEnvironment.ObjectMgr.GetMetaObjectStub(PMasterDeviceObject.MetaObject.ProjectHandle, PMasterDeviceObject.MetaObject.ObjectGuid));
			if (pFieldbus != null)
			{
				IEtherCATSafetyApplication pSafety = pFieldbus.Object as IEtherCATSafetyApplication;
				// get all logical devices
				Guid[] guids = pSafety.GetLogicalIOs();
				foreach (Guid guid in guids)
				{
					IMetaObject pLogicalDevice = APEnvironment.ObjectMgr.GetObjectToRead(PMasterDeviceObject.MetaObject.ProjectHandle, guid);
					if (pLogicalDevice.Object is IDeviceObject)
					{
						IDeviceObject logDeviceObject = pLogicalDevice.Object as IDeviceObject;
						if (logDeviceObject.DeviceIdentification.Type == ETCConstants.LOGICAL_TYPE)
						{
							foreach (IConnector pLogicalConnector in logDeviceObject.Connectors)
							{
								if (pLogicalConnector.HostParameterSet.Contains(ETCConstants.ETC_FSOE_SAVECRCVALUE))
								{
									string stName = pLogicalDevice.Name + " (" + logDeviceObject.DeviceInfo.Name + ")";
									dlg.AddListItem(stName, guid);

									bool val;
									// bool.TryParse accepts "True" or "true"; any other text
									// leaves val false, so the item stays unchecked.
									bool.TryParse(pLogicalConnector.HostParameterSet.GetParameter(ETCConstants.ETC_FSOE_SAVECRCVALUE).Value, out val);
									if (val)
									{
										dlg.CheckItem(guid);
									}
								}
							}
						}
					}
				}
			}

			// give in the count of slaves
			UInt32 UInumSlaveCrcs;
			IConnector pMasterConn = ConnectorEditorFrame.GetConnector(_ConnectorId, false);
			// The dialog keeps its default count unless the parameter exists and parses as an
			// unsigned integer.
			if (pMasterConn.HostParameterSet.Contains(ETCConstants.ETC_FSOE_NUMBEROFCRCSLAVES)
				&& uint.TryParse(pMasterConn.HostParameterSet.GetParameter(ETCConstants.ETC_FSOE_NUMBEROFCRCSLAVES).Value, out UInumSlaveCrcs))
			{
				dlg.NumberOfCRCSlaves = UInumSlaveCrcs;
			}

			if (dlg.ShowDialog() == DialogResult.OK)
			{
				//change the value
				pMasterConnector = ConnectorEditorFrame.GetConnector(_ConnectorId, true);
				if (pMasterConnector != null)
				{
					IParameterSection2 pParamSec = null;
					IParameterSet2 pParam = null;
					IStringTable pStringTabel = null;
					try
					{
						// If the parameter set is not an IParameterSet2, the cast throws and
						// pParam and the string table stay null.
						pParam = (IParameterSet2)pMasterConnector.HostParameterSet;
						pStringTabel = pParam.StringTable;
					}
					catch { }

					// The CRC slave count lives in an "FSoE" section, which is created on first
					// use.
					pParamSec = SectionHelper.GetOrCreateSection(pParam, null, "FSoE");
					if (pParamSec != null)
					{
						IParameter parameter = pMasterConnector.HostParameterSet.GetParameter(ETCConstants.ETC_FSOE_NUMBEROFCRCSLAVES);
						if (parameter == null)
						{
							IStringRef display = pStringTabel.CreateStringRef("", "", "");
							IStringRef description = pStringTabel.CreateStringRef("", "", "NumberOfCRCSlaves");
							parameter = pParam.AddParameter(ETCConstants.ETC_FSOE_NUMBEROFCRCSLAVES, description, display, AccessRight.Read, AccessRight.Read, ChannelType.None, "std:USINT",
								pParamSec);
						}
						// Written as decimal text; the parameter is declared as USINT.
						parameter.Value = dlg.NumberOfCRCSlaves.ToString();

						foreach (KeyValuePair<Guid, bool> TempPair in dlg.GetCheckedItems)
						{
							IMetaObject pLogicalDevice = null;
							try
							{
								// change parameter in CRC slaves
								pLogicalDevice = APEnvironment.ObjectMgr.GetObjectToModify(PMasterDeviceObject.MetaObject.ProjectHandle, TempPair.Key);
								IDeviceObject logDevice = pLogicalDevice.Object as IDeviceObject;
								if (logDevice != null)
								{
									foreach (IConnector pLogicalConnector in logDevice.Connectors)
									{
										// Writes only on connectors that carry the
										// FSOE_SAFETYPARAM parameter, creating SaveCRC if missing;
										// Convert.ToString gives "True" or "False".
										if (pLogicalConnector.HostParameterSet.Contains(ETCConstants.ETC_FSOE_SAFETYPARAM))
										{
											IParameter logicalParameter = pLogicalConnector.HostParameterSet.GetParameter(ETCConstants.ETC_FSOE_SAVECRCVALUE);
											if (logicalParameter == null)
											{
												logicalParameter = pLogicalConnector.HostParameterSet.AddParameter(ETCConstants.ETC_FSOE_SAVECRCVALUE, "SafeCRC", AccessRight.Read, AccessRight.Read, ChannelType.None, "std:BOOL");
											}
											logicalParameter.Value = Convert.ToString(TempPair.Value);
										}
									}
								}
							}
							catch
							{
								//Ignore failures and continue
							}
							finally
							{
								// Hands the modified object back to the object manager even after
								// a failure, so it does not stay open for modification.
								if (pLogicalDevice != null && pLogicalDevice.IsToModify)
								{
									APEnvironment.ObjectMgr.SetObject(pLogicalDevice, true, null);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Uses the same user selection rules as the download: the administrator at index 0 unless
		/// a user is selected.
		/// </summary>
		private void _btDelete_Click(object sender, EventArgs e)
		{
			string name = EtherCATSafetyParameterPage.stAdmin;
			byte index = 0;
			if (_userListView.SelectedNodes.Count > 0)
			{
				TreeTableViewNode treeN = _userListView.SelectedNodes[0];
                name = (_userListView.GetModelNode(treeN) as DiagnosisNode).Text;
				index = (byte)(_userListView.SelectedNodes[0].Index);
			}

			_el6900updown.StartDeleteProject(ConnectorEditorFrame, _ConnectorId, name, index, (ushort)_numFSoEAddress.Value);
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Frees the designer components container before the base control cleanup.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the nested layout: the device panel holds the safety group with the diagnosis and
		/// user groups, and the parameter panel holds the address and version fields. It also wires
		/// every handler, including the Paint handler that carries out deferred reloads.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EtherCATSafetyParameterPage));
			this._numFSoEAddress = new NumericUpDownWarning();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this._numVersion = new NumericUpDownWarning();
			this.label2 = new System.Windows.Forms.Label();
			this._grpSafety = new System.Windows.Forms.GroupBox();
			this._grpUserAdmin = new System.Windows.Forms.GroupBox();
			this._userListView = new TreeTableView();
			this._btChangePassword = new System.Windows.Forms.Button();
			this._btDeleteUser = new System.Windows.Forms.Button();
			this._btAddUser = new System.Windows.Forms.Button();
			this._btUploadUser = new System.Windows.Forms.Button();
			this._btHistory = new System.Windows.Forms.Button();
			this._btUpload = new System.Windows.Forms.Button();
			this._btDownloadEL6900 = new System.Windows.Forms.Button();
			this._grpDiagnosis = new System.Windows.Forms.GroupBox();
			this._diagnosisListView = new TreeTableView();
			this._btReadDiagnosis = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this._panelDownload = new System.Windows.Forms.Panel();
			this._panelParameters = new System.Windows.Forms.Panel();
			this._btRestoreMode = new System.Windows.Forms.Button();
			this._btDelete = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this._numFSoEAddress)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._numVersion)).BeginInit();
			this._grpSafety.SuspendLayout();
			this._grpUserAdmin.SuspendLayout();
			this._grpDiagnosis.SuspendLayout();
			this.panel1.SuspendLayout();
			this._panelDownload.SuspendLayout();
			this._panelParameters.SuspendLayout();
			this.SuspendLayout();
			// 
			// _numFSoEAddress
			// 
			resources.ApplyResources(this._numFSoEAddress, "_numFSoEAddress");
			this._numFSoEAddress.Name = "_numFSoEAddress";
			this._numFSoEAddress.ValueChanged += new System.EventHandler(this._numFSoEAddress_ValueChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this._numVersion);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this._numFSoEAddress);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// _numVersion
			// 
			resources.ApplyResources(this._numVersion, "_numVersion");
			this._numVersion.Name = "_numVersion";
			this._numVersion.ValueChanged += new System.EventHandler(this._numVersion_ValueChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// _grpSafety
			// 
			resources.ApplyResources(this._grpSafety, "_grpSafety");
			this._grpSafety.Controls.Add(this._btDelete);
			this._grpSafety.Controls.Add(this._grpUserAdmin);
			this._grpSafety.Controls.Add(this._btUpload);
			this._grpSafety.Controls.Add(this._btDownloadEL6900);
			this._grpSafety.Controls.Add(this._grpDiagnosis);
			this._grpSafety.Name = "_grpSafety";
			this._grpSafety.TabStop = false;
			// 
			// _grpUserAdmin
			// 
			resources.ApplyResources(this._grpUserAdmin, "_grpUserAdmin");
			this._grpUserAdmin.Controls.Add(this._userListView);
			this._grpUserAdmin.Controls.Add(this._btChangePassword);
			this._grpUserAdmin.Controls.Add(this._btDeleteUser);
			this._grpUserAdmin.Controls.Add(this._btAddUser);
			this._grpUserAdmin.Controls.Add(this._btUploadUser);
			this._grpUserAdmin.Controls.Add(this._btHistory);
			this._grpUserAdmin.Name = "_grpUserAdmin";
			this._grpUserAdmin.TabStop = false;
			// 
			// _userListView
			// 
			resources.ApplyResources(this._userListView, "_userListView");
			this._userListView.BackColor = System.Drawing.SystemColors.Window;
			this._userListView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._userListView.DoNotShrinkColumnsAutomatically = false;
			this._userListView.ForceFocusOnClick = false;
			this._userListView.GridLines = true;
			this._userListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this._userListView.HideSelection = false;
			this._userListView.ImmediateEdit = false;
			this._userListView.Indent = 20;
			this._userListView.KeepColumnWidthsAdjusted = true;
			this._userListView.Model = null;
			this._userListView.MultiSelect = false;
			this._userListView.Name = "_userListView";
			this._userListView.OpenEditOnDblClk = false;
			this._userListView.ReadOnly = false;
			this._userListView.Scrollable = true;
			this._userListView.ShowLines = true;
			this._userListView.ShowPlusMinus = true;
			this._userListView.ShowRootLines = true;
			this._userListView.SelectionChanged += new System.EventHandler(this._userListView_SelectionChanged);
			// 
			// _btChangePassword
			// 
			resources.ApplyResources(this._btChangePassword, "_btChangePassword");
			this._btChangePassword.Name = "_btChangePassword";
			this._btChangePassword.UseVisualStyleBackColor = true;
			this._btChangePassword.Click += new System.EventHandler(this._btChangePassword_Click);
			// 
			// _btDeleteUser
			// 
			resources.ApplyResources(this._btDeleteUser, "_btDeleteUser");
			this._btDeleteUser.Name = "_btDeleteUser";
			this._btDeleteUser.UseVisualStyleBackColor = true;
			this._btDeleteUser.Click += new System.EventHandler(this._btDeleteUser_Click);
			// 
			// _btAddUser
			// 
			resources.ApplyResources(this._btAddUser, "_btAddUser");
			this._btAddUser.Name = "_btAddUser";
			this._btAddUser.UseVisualStyleBackColor = true;
			this._btAddUser.Click += new System.EventHandler(this._btAddUser_Click);
			// 
			// _btUploadUser
			// 
			resources.ApplyResources(this._btUploadUser, "_btUploadUser");
			this._btUploadUser.Name = "_btUploadUser";
			this._btUploadUser.UseVisualStyleBackColor = true;
			this._btUploadUser.Click += new System.EventHandler(this._btUploadUser_Click);
			// 
			// _btHistory
			// 
			resources.ApplyResources(this._btHistory, "_btHistory");
			this._btHistory.Name = "_btHistory";
			this._btHistory.UseVisualStyleBackColor = true;
			this._btHistory.Click += new System.EventHandler(this._btHistory_Click);
			// 
			// _btUpload
			// 
			resources.ApplyResources(this._btUpload, "_btUpload");
			this._btUpload.Name = "_btUpload";
			this._btUpload.UseVisualStyleBackColor = true;
			this._btUpload.Click += new System.EventHandler(this._btUpload_Click);
			// 
			// _btDownloadEL6900
			// 
			resources.ApplyResources(this._btDownloadEL6900, "_btDownloadEL6900");
			this._btDownloadEL6900.Name = "_btDownloadEL6900";
			this._btDownloadEL6900.UseVisualStyleBackColor = true;
			this._btDownloadEL6900.Click += new System.EventHandler(this._btDownloadEL6900_Click);
			// 
			// _grpDiagnosis
			// 
			resources.ApplyResources(this._grpDiagnosis, "_grpDiagnosis");
			this._grpDiagnosis.Controls.Add(this._diagnosisListView);
			this._grpDiagnosis.Controls.Add(this._btReadDiagnosis);
			this._grpDiagnosis.Name = "_grpDiagnosis";
			this._grpDiagnosis.TabStop = false;
			// 
			// _diagnosisListView
			// 
			resources.ApplyResources(this._diagnosisListView, "_diagnosisListView");
			this._diagnosisListView.BackColor = System.Drawing.SystemColors.Window;
			this._diagnosisListView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._diagnosisListView.DoNotShrinkColumnsAutomatically = false;
			this._diagnosisListView.ForceFocusOnClick = false;
			this._diagnosisListView.GridLines = true;
			this._diagnosisListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this._diagnosisListView.HideSelection = false;
			this._diagnosisListView.ImmediateEdit = false;
			this._diagnosisListView.Indent = 20;
			this._diagnosisListView.KeepColumnWidthsAdjusted = true;
			this._diagnosisListView.Model = null;
			this._diagnosisListView.MultiSelect = false;
			this._diagnosisListView.Name = "_diagnosisListView";
			this._diagnosisListView.OpenEditOnDblClk = false;
			this._diagnosisListView.ReadOnly = false;
			this._diagnosisListView.Scrollable = true;
			this._diagnosisListView.ShowLines = true;
			this._diagnosisListView.ShowPlusMinus = true;
			this._diagnosisListView.ShowRootLines = true;
			// 
			// _btReadDiagnosis
			// 
			resources.ApplyResources(this._btReadDiagnosis, "_btReadDiagnosis");
			this._btReadDiagnosis.Name = "_btReadDiagnosis";
			this._btReadDiagnosis.UseVisualStyleBackColor = true;
			this._btReadDiagnosis.Click += new System.EventHandler(this._btReadDiagnosis_Click);
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Controls.Add(this._panelDownload);
			this.panel1.Controls.Add(this._panelParameters);
			this.panel1.Name = "panel1";
			// 
			// _panelDownload
			// 
			this._panelDownload.Controls.Add(this._grpSafety);
			resources.ApplyResources(this._panelDownload, "_panelDownload");
			this._panelDownload.Name = "_panelDownload";
			// 
			// _panelParameters
			// 
			this._panelParameters.Controls.Add(this._btRestoreMode);
			this._panelParameters.Controls.Add(this.groupBox1);
			resources.ApplyResources(this._panelParameters, "_panelParameters");
			this._panelParameters.Name = "_panelParameters";
			// 
			// _btRestoreMode
			// 
			resources.ApplyResources(this._btRestoreMode, "_btRestoreMode");
			this._btRestoreMode.Name = "_btRestoreMode";
			this._btRestoreMode.UseVisualStyleBackColor = true;
			this._btRestoreMode.Click += new System.EventHandler(this._btRestoreMode_Click);
			// 
			// _btDelete
			// 
			resources.ApplyResources(this._btDelete, "_btDelete");
			this._btDelete.Name = "_btDelete";
			this._btDelete.UseVisualStyleBackColor = true;
			this._btDelete.Click += new System.EventHandler(this._btDelete_Click);
			// 
			// EtherCATSafetyParameterPage
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel1);
			this.Name = "EtherCATSafetyParameterPage";
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.SafetyParameterPage_Paint);
			((System.ComponentModel.ISupportInitialize)(this._numFSoEAddress)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._numVersion)).EndInit();
			this._grpSafety.ResumeLayout(false);
			this._grpUserAdmin.ResumeLayout(false);
			this._grpDiagnosis.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this._panelDownload.ResumeLayout(false);
			this._panelParameters.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
