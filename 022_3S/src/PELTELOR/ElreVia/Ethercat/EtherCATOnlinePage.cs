/*
 * Shows the online state of an EtherCAT slave, lets the user request state changes, and moves
 * firmware files (FoE) and EEPROM images between disk and the device through the online EtherCAT
 * service. Two watched variables feed the current and requested state text boxes through
 * OnOvrChanged, and EnableGroups turns the button groups on or off from the state of the online
 * application. Parameter changes only set a flag, and the next Paint runs Reload, which rebuilds
 * the watches and works out the slave address. Every transfer disables the transfer buttons and
 * shows the progress bar, which the service callback advances, then restores them.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceEditorEthercat;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.LanguageModel;
using Evsatro.CYTATRO;

namespace _3S.ElreVia.Ethercat {
	/// <summary>
	/// Summary description for EtherCATOnlinePage.
	/// </summary>
	public partial class EtherCATOnlinePage : UserControl, IEditorPage, IEditorPageAppearance2, IEditorPageAppearance {

        /// <summary>
        /// Setting this through ConnectorEditorFrame also subscribes the page to the frame's
        /// ParameterChanged event.
        /// </summary>
        private IConnectorEditorFrame _ParentFrame;
		private int		_ConnectorId;
		/// <summary>
		/// Gets the progress bar, master GUID and slave address in Reload, and is closed in
		/// OnHandleDestroyed.
		/// </summary>
		ETCServices services = new ETCServices();
        private EthercatSlaveConnectorEditor _editor;
        /// <summary>
        /// Set by _ehParameterChanged and consumed by the Paint handler, so several parameter
        /// changes cause only one Reload.
        /// </summary>
        private bool _bReload;
        private _3S.ElreVia.Controls.Controls.ExpandableGroupBox _grpStateMachine;
        private Label label2;
        private TextBox _tbRequestedState;
        private Label label1;
        private TextBox _tbCurrentState;
        private Button _btSaveOp;
        private Button _btBootstrap;
        private Button _btOp;
        private Button _btPreOp;
        private Button _btInit;
        private _3S.ElreVia.Controls.Controls.ExpandableGroupBox _grpFoE;
        private Button _btUpload;
        private Button _btDownload;
        private _3S.ElreVia.Controls.Controls.ExpandableGroupBox _grpEeprom;
        private Button _btReadEeprom;
        private Button _btWriteEeprom;
		/// <summary>
		/// Index 0 is an empty placeholder that every loop skips by starting at 1. Index 1 feeds
		/// the current-state box and index 2 the requested-state box, and _ovr uses the same
		/// indices.
		/// </summary>
		private string[] _varname = new string[]{"", "m_wSlaveStateAct", "m_wSlaveStateRequest"};
        private OpenFileDialog openFileDialog1;
		private SaveFileDialog saveFileDialog1;
		/// <summary>
		/// Holds one online watch per _varname entry, or null where no watch could be created.
		/// </summary>
		private IOnlineVarRef[] _ovr;
		private int _numVars;
        private ProgressBar _progress;
		/// <summary>
		/// When true, progressTimerCallback ignores the reported percentage and just ticks the bar
		/// forward.
		/// </summary>
		private bool _bIsEEpromUpDownload=false;
        private Button _btWriteEEpromXML;

		public EtherCATOnlinePage() {
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();
		}

		#region IEditorPage Members

		public System.Windows.Forms.Control Control {
			get {
				return this;
			}
		}

		public Icon Icon {
			get {
				return null;
			}
		}

		public string PageName {
			get {
				return Strings.EtherCATOnlinePageName;
			}
		}

		public string PageIdentifier {
			get {
				return "EthercatOnlinePage";
			}
		}
		#endregion

		internal EthercatSlaveConnectorEditor Editor {
			get {
				return _editor;
			}
			set {
				_editor = value;
			}
		}
		#region IEditorPage Members

		public IConnectorEditorFrame ConnectorEditorFrame 
		{
			get 
			{
				return _ParentFrame;
			}
			set 
			{
				// A null value detaches the handler from the previous frame but leaves
				// _ParentFrame set. Any other value is stored and subscribed.
				if(value == null && _ParentFrame != null) {
					_ParentFrame.ParameterChanged -= new ParameterChangedEventHandler(_ehParameterChanged);
				} else {
                    _ParentFrame = value;
					_ParentFrame.ParameterChanged += new ParameterChangedEventHandler(_ehParameterChanged);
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
		#endregion

        private void _ehParameterChanged(object sender, ParameterChangedEventArgs e) {
            _bReload = true;
        }

		/// <summary>
		/// Exceptions from PrepareWatchParameter are swallowed, so a missing device or compile
		/// context leaves the state boxes empty instead of stopping the reload.
		/// </summary>
		public void Reload() {

			try {
				PrepareWatchParameter();
			} catch {}

			EnableGroups();
            services.ProgressBar = _progress;

			// The slave address is only updated when a master connector exists and carries the
			// auto-config parameter. Otherwise services keeps its previous address.
			IConnector connMaster = _editor.GetConnectorMaster();
			if (connMaster!=null) {
				IMetaObject metaMaster = ((_3S.ElreVia.Core.Objects.IObject)connMaster.GetDeviceObject()).MetaObject;
				if (null != metaMaster)
					services.MasterGuid = metaMaster.ObjectGuid;
			
				bool isAuto = false;
				if (connMaster.HostParameterSet.Contains(ETCConstants.ETC_AUTOCONFIG)) {
					IParameter paraAutoConfig = connMaster.HostParameterSet.GetParameter(ETCConstants.ETC_AUTOCONFIG);
					if (paraAutoConfig.Value != string.Empty) {
						int nAutoConfig;
						// A failed parse leaves nAutoConfig at 0, which counts as manual
						// addressing. Only bit 0 is tested, so a value of "3" means auto.
						int.TryParse(paraAutoConfig.Value, out nAutoConfig);
						isAuto = ((nAutoConfig & 0x01) != 0);
					}
					if (isAuto) {
						// get the auto address from the bus topology
						IMetaObject dev = ConnectorEditorFrame.GetAssociatedDeviceObject(false).MetaObject;
						if (dev!=null) {
							// Worked example: a device at bus position 2 gets address 2 + 0x03E9 =
							// 0x03EB (1003).
							Guid devGuid = dev.ObjectGuid;
							// calc real position of device on bus
							int position = ETCHelper.CalculateAutoAddress(devGuid, dev.ProjectHandle);
							// convert address to bus address (add offset of auto bus)
							services.SlaveAddress = (ushort)(position+0x03E9);
						}
					} else {
						IConnector connector = ConnectorEditorFrame.GetConnector(ConnectorId, false);
						if (connector.HostParameterSet.Contains(ETCConstants.ETC_PHYSADRPARAADR)) {
							string paAdr = ((IDataElement)(connector.HostParameterSet.GetParameter(ETCConstants.ETC_PHYSADRPARAADR))).Value;
							if (paAdr!=null && paAdr != string.Empty) {
								ushort addr = 0x0;
								// A value that does not parse as a ushort gives address 0, because
								// TryParse writes 0 on failure.
								ushort.TryParse(paAdr, out addr);
								services.SlaveAddress = addr;
							}
						}
					}
				}
			}
		}

		public void Save(bool bCommit) {
		}

		/// <summary>
		/// The application counts as online only when it exists and is in the running state. Any
		/// exception while checking counts as offline.
		/// </summary>
		private void EnableGroups() {
			bool bOnline = false;
			Guid guidApp = Guid.Empty;
			try {
				if (null != _editor)
					guidApp = _editor.OnlineState.OnlineApplication;
				if (guidApp != Guid.Empty && APEnvironment.OnlineMgr.GetApplication(guidApp).ApplicationState == ApplicationState.running)
					bOnline = true;
			} catch {}

			_grpEeprom.Enabled = bOnline;
		
			if ((null != _editor) && (null != _editor.XmlHelper)) {
				bool hasFoEAccess = _editor.XmlHelper.HasFoE();
				// FoE needs both the device description to offer FoE and an online application.
				_grpFoE.Enabled = (bool)(hasFoEAccess & bOnline);

				// write into eprom via xml file
				_btWriteEEpromXML.Enabled = (_editor.XmlHelper.ConfigData.Length != 0);
			}
			_grpStateMachine.Enabled = bOnline;
		}

		/// <summary>
		/// Passing false starts a transfer: the bar is reset to 0 and shown, and the five transfer
		/// buttons are disabled. Passing true hides the bar and enables them again. The
		/// state-machine buttons are left alone.
		/// </summary>
		private void OnOffButtons(bool bOn) {
			if (!bOn)
				_progress.Value = 0;
			_progress.Visible = !bOn;
			_btDownload.Enabled = bOn;
			_btUpload.Enabled = bOn;
			_btWriteEeprom.Enabled = bOn;
			_btReadEeprom.Enabled = bOn;
			// write into eprom via xml file
			_btWriteEEpromXML.Enabled = bOn;
		}

		private static void AddErrorMessage(string text) {
			// Errors go to the EtherCAT message category with an empty object GUID, so they are
			// not tied to a project object.
			APEnvironment.MessageStorage.AddMessage(EtherCATMessageCategory.Instance, new EtherCATMessage(text, Severity.Error, System.Guid.Empty, 0));
		}

		private void SetOpMode(EtcOpModes opMode) {
			IDeviceObject dev = ConnectorEditorFrame.GetAssociatedDeviceObject(false);
			try {
				// Any failure of the state request is swallowed without a message. The result
				// shows up only through the watched state variables.
				APEnvironment.EthercatService.SetOpMode(null, dev, opMode);
			} catch {}
		}

		private void _btInit_Click(object sender, EventArgs e) {
			SetOpMode(EtcOpModes.INIT);
		}

		private void _btBootstrap_Click(object sender, EventArgs e) {
			// disable eeprom functions
			_grpEeprom.Enabled = false;
			SetOpMode(EtcOpModes.BOOTSTRAP);
		}

		private void _btSaveOp_Click(object sender, EventArgs e) {
			SetOpMode(EtcOpModes.SAFE_OP);
		}

		private void _btPreOp_Click(object sender, EventArgs e) {
			SetOpMode(EtcOpModes.PREOP);
		}

		private void _btOp_Click(object sender, EventArgs e) {
			SetOpMode(EtcOpModes.OP);
		}

		private void _btDownload_Click(object sender, EventArgs e) {
			// Both dialogs are reused by all transfer handlers, so the filter and extension are
			// set again on every click.
			openFileDialog1.Filter = Strings.EtherCATFirmwareFiles_Filter;
			openFileDialog1.DefaultExt = "*.efw";

			if (DialogResult.OK == openFileDialog1.ShowDialog()) {
				FileUpDownloadForm dlg = new FileUpDownloadForm();
				dlg.FileName = System.IO.Path.GetFileNameWithoutExtension(openFileDialog1.FileName);

				if (DialogResult.OK == dlg.ShowDialog()) {
					Stream fileStream = null;
					if (File.Exists(openFileDialog1.FileName))
						fileStream = File.Open(openFileDialog1.FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
					if (fileStream != null) {
						try{
							// The whole firmware file is read into memory before the transfer. Its
							// name and password come from FileUpDownloadForm, which is pre-filled
							// with the file name without its extension.
							byte [] byData = new byte[fileStream.Length];
							fileStream.Read(byData, 0, (int)fileStream.Length);
							fileStream.Close();

                            OnOffButtons(false);
							// In percentage mode the bar maximum is 1024, so 25 % moves it to 256.
							_progress.Maximum = 1024;
							string message;
							IDeviceObject dev = ConnectorEditorFrame.GetAssociatedDeviceObject(false);
                            APEnvironment.EthercatService.FoEDownload(null, dev, dlg.Password, dlg.FileName, byData, out message, new EtherCATProgressCallback(progressTimerCallback));
							// A non-empty message from the service is reported as an error even
							// when no exception was thrown.
							if (! string.IsNullOrEmpty(message)) {
								// emit errormessage
								AddErrorMessage(message);
							}
							OnOffButtons(true);

						} catch (Exception ex) {
							OnOffButtons(true);
							AddErrorMessage(ex.Message);
						}
					}
				}
			}
		}

		private void _btUpload_Click(object sender, EventArgs e) {
			saveFileDialog1.Filter = Strings.EtherCATFirmwareFiles_Filter;
			saveFileDialog1.DefaultExt = "*.efw";

			if (DialogResult.OK == saveFileDialog1.ShowDialog()) {
				FileUpDownloadForm dlg = new FileUpDownloadForm();
				dlg.FileName = System.IO.Path.GetFileNameWithoutExtension(saveFileDialog1.FileName);

				if (DialogResult.OK == dlg.ShowDialog()) {

					try{
						byte [] byData;
						string message;
                        OnOffButtons(false);
						_progress.Maximum = 1024;
						IDeviceObject dev = ConnectorEditorFrame.GetAssociatedDeviceObject(false);
                        // The file is created only when the upload returns true. The returned
                        // message is reported in either case.
                        if (APEnvironment.EthercatService.FoEUpload(null, dev, dlg.Password, dlg.FileName, out byData, out message, new EtherCATProgressCallback(progressTimerCallback))) {
							try {
								FileStream fs = File.Create(saveFileDialog1.FileName);
								fs.Write(byData, 0, byData.Length);
								fs.Close();
							} catch (Exception ex) {
								AddErrorMessage(ex.Message);
							}
						}

						if (! string.IsNullOrEmpty(message)) {
							// emit errormessage
							AddErrorMessage(message);
						}
						OnOffButtons(true);

					} catch (Exception ex) {
						OnOffButtons(true);
						AddErrorMessage(ex.Message);
					}
				}
			}
		}

		private void _btWriteEeprom_Click(object sender, EventArgs e) {
			openFileDialog1.Filter = Strings.EtherCATTerminalConfiguration_Filter;
			openFileDialog1.DefaultExt = "*.bin";

			if (DialogResult.OK == openFileDialog1.ShowDialog()) {
				Stream fileStream = null;
				if (File.Exists(openFileDialog1.FileName))
					fileStream = File.Open(openFileDialog1.FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				if (fileStream != null) {
					try{
						byte [] byData = new byte[fileStream.Length];
						fileStream.Read(byData, 0, (int)fileStream.Length);
						fileStream.Close();
						OnOffButtons(false);
						// Because this is a ticking bar, 1536 is the number of callbacks before it
						// wraps, not a size in bytes.
						_progress.Maximum = 1536;
						// This flag switches progressTimerCallback into tick-and-wrap mode. It
						// must be set before the transfer starts and cleared afterwards. If an
						// exception is thrown, the catch clears it and enables the buttons
						// again.
						_bIsEEpromUpDownload = true;
						string message;
						IDeviceObject dev = ConnectorEditorFrame.GetAssociatedDeviceObject(false);
                        APEnvironment.EthercatService.EEpromDownload(null, dev, byData, out message, new EtherCATProgressCallback(progressTimerCallback));
						if (! string.IsNullOrEmpty(message)) {
							// emit errormessage
							AddErrorMessage(message);
						}
						_bIsEEpromUpDownload = false;
						OnOffButtons(true);
					} catch (Exception ex) {
						_bIsEEpromUpDownload = false;
						OnOffButtons(true);
						AddErrorMessage(ex.Message);
					}
				}
			}
		}

		/// <summary>
		/// In tick mode each callback adds one and wraps back to Minimum at Maximum, so long
		/// transfers loop the bar. Otherwise the percentage is scaled to the bar: with Maximum 1024
		/// and 50 %, (long)1024 * 50 / 100 = 512. The long cast keeps the product from overflowing
		/// int. A zero percentage is ignored.
		/// </summary>
		private void progressTimerCallback(uint uiPercentage) {
			if (_bIsEEpromUpDownload) {
				if (_progress.Value < _progress.Maximum)
					_progress.Value +=1;
				else 
					_progress.Value = _progress.Minimum;
			} else {
				if (uiPercentage > 0) {
					int iPos = (int)((long)_progress.Maximum * uiPercentage / 100);
					_progress.Value = iPos;
				}

			}
		}
		private void _btReadEeprom_Click(object sender, EventArgs e) {
			IDeviceObject dev = ConnectorEditorFrame.GetAssociatedDeviceObject(false);
			// The device name is offered as the file name only when no earlier name is set, so a
			// later read keeps the last chosen path.
			if (dev.MetaObject!=null && saveFileDialog1.FileName == string.Empty)
				saveFileDialog1.FileName = dev.MetaObject.Name;

			saveFileDialog1.Filter = Strings.EtherCATTerminalConfiguration_Filter;
			saveFileDialog1.DefaultExt = "*.bin";

			if (DialogResult.OK == saveFileDialog1.ShowDialog()) {
				try{
					byte [] byData;
					string message;
					uint nSize;
					// The size to read comes from the device description. 2048 bytes is used only
					// when no editor is attached.
					if (_editor!=null)
						nSize = _editor.XmlHelper.EEpromSize;
					else
						nSize = 2048u;

					OnOffButtons(false);
					_progress.Maximum = 512;
					_bIsEEpromUpDownload = true;
					if (APEnvironment.EthercatService.EEpromUpload(null, dev, (uint)nSize, out byData, out message, new EtherCATProgressCallback(progressTimerCallback))) {
						try {
							FileStream fs = File.Create(saveFileDialog1.FileName);
							fs.Write(byData, 0, byData.Length);
							fs.Close();
						} catch (Exception ex) {
							AddErrorMessage(ex.Message);
						}
					}

					if (! string.IsNullOrEmpty(message)) {
						AddErrorMessage(message);
					}
					_bIsEEpromUpDownload = false;
					OnOffButtons(true);

				} catch (Exception ex) {
					_bIsEEpromUpDownload = false;
					OnOffButtons(true);
					AddErrorMessage(ex.Message);
				}
			}
		}

		/// <summary>
		/// The instance prefix is taken from the last FB instance whose name starts with "etcslave"
		/// across all connectors and required libraries. Without one, the device name is used. With
		/// no device the prefix stays empty and no watch is created.
		/// </summary>
		public void PrepareWatchParameter() {
			string stFBName = string.Empty;

			_numVars = _varname.Length;
			if (_ovr == null || _ovr.Length != _numVars)
				_ovr = new IOnlineVarRef[_numVars];

			IDeviceObject dev = ConnectorEditorFrame.GetAssociatedDeviceObject(false);
			if (dev != null) {
				foreach (IConnector2 conn in dev.Connectors)
					foreach (IRequiredLib rLib in conn.DriverInfo.RequiredLibs)
						foreach (IFbInstance fb in rLib.FbInstances)
							if (fb.FbName.ToLowerInvariant().StartsWith("etcslave"))
								stFBName = fb.Instance.Variable+".";
				if (stFBName == string.Empty)
					stFBName = dev.MetaObject.Name+".";
			}

			if (stFBName != string.Empty) {
				for (int i=1; i<_numVars; i++) {
					CreateWatchParameter(stFBName, i);
				}
			}
		}

		/// <summary>
		/// Watches need the host device's I/O application GUID and a compile context for it. Any
		/// earlier watch in the slot is unhooked and released first, so a reload does not leave
		/// duplicate subscriptions.
		/// </summary>
		private void CreateWatchParameter(string stFBName, int nIndex) {
			Guid guidApplication = Guid.Empty;
			IMetaObject host = _editor.GetHost();
			if (host!=null) {
				IDeviceObject2 deviceObject = host.Object as IDeviceObject2;
				if (deviceObject!=null) {
					guidApplication = (deviceObject.DriverInfo as IDriverInfo2).IoApplication;
				}
			}
			if (guidApplication != Guid.Empty) {

				if (_ovr[nIndex] != null) {
					_ovr[nIndex].Changed -= new OnlineVarRefEventHandler(OnOvrChanged);
					_ovr[nIndex].Release();
					_ovr[nIndex] = null;
				}
				IVarRef var = null;
				try {
					if (null != APEnvironment.LanguageModelMgr.GetCompileContext(guidApplication)) {
						var = APEnvironment.LanguageModelMgr.GetVarReference(guidApplication, stFBName+_varname[nIndex]);
						_ovr[nIndex] = APEnvironment.OnlineMgr.CreateWatch(var);
						_ovr[nIndex].Changed += new OnlineVarRefEventHandler(OnOvrChanged);
						// Calling the handler straight away fills the text box with the current
						// value without waiting for a change.
						OnOvrChanged(_ovr[nIndex]);
					}
				} catch {
					// On any failure the half-built watch is unhooked and released, so the slot
					// ends up null.
					if (_ovr[nIndex] != null) {
						_ovr[nIndex].Changed -= new OnlineVarRefEventHandler(OnOvrChanged);
						_ovr[nIndex].Release();
						_ovr[nIndex] = null;
					}
				}
			}
		}

		/// <summary>
		/// Only the slot whose watch raised the event updates its own text box. A watch error shows
		/// its state name between angle brackets.
		/// </summary>
		private void OnOvrChanged(IOnlineVarRef varRef) {
			for (int i=1; i<_numVars; i++) {
				if (varRef == _ovr[i]) {
					// variable changed, show in editfield

					string st = string.Empty;
					if (varRef.State != VarRefState.noError) {
						st = "< " + varRef.State.ToString() + " >";
					} else {

						int nOpMode = 0;

						// Only a ushort value is decoded. Any other type leaves the mode at 0,
						// which falls through to an empty text.
						if (varRef.Value.GetType() == typeof(ushort))
							nOpMode = (ushort)varRef.Value;

						// mask out first 4 bits, which represent the current state of a slave
						nOpMode &= 0xF;

						switch (nOpMode) {
							case 0x1: 
								st = Strings.OperationMode_Init;
								break;
							case 0x2: 
								st = Strings.OperationMode_Preoperational;
								break;
							case 0x3: 
								st = Strings.OperationMode_BootStrap;
								// this state automatically disables eeprom accesses --> disable hooks
								_grpEeprom.Enabled = false;
								break;
							case 0x4: 
								st = Strings.OperationMode_SafeOperational;
								break;
							case 0x8: 
								st = Strings.OperationMode_Operational;
								break;
							default:
								st = "";
								break;
						}
					}

					switch(i) {
						case 1:
							_tbCurrentState.Text = st;
							break;
						case 2:
							_tbRequestedState.Text = st;
							break;
					}
				}
			}
		}

		/// <summary>
		/// The page follows global online events only while it has a window handle.
		/// OnHandleDestroyed removes the same four handlers.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e) {
			APEnvironment.OnlineMgr.ApplicationStateChanged += new ApplicationStateChangedEventHandler(OnApplicationStateChanged);
			APEnvironment.OnlineMgr.OperatingStateChanged += new OperatingStateChangedEventHandler(OnOperatingChange);
			APEnvironment.OnlineMgr.AfterApplicationLogin += new AfterApplicationLoginEventHandler(OnlineMgr_AfterApplicationLogin);
			APEnvironment.OnlineMgr.AfterApplicationLogout += new AfterApplicationLogoutEventHandler(OnlineMgr_AfterApplicationLogout);
			base.OnHandleCreated (e);
		}

		protected override void OnHandleDestroyed(EventArgs e) {
			base.OnHandleDestroyed (e);

			// Closing the service and releasing every watch here ends the page's online work when
			// its handle goes away.
			services.CloseService();

			APEnvironment.OnlineMgr.ApplicationStateChanged -= new ApplicationStateChangedEventHandler(OnApplicationStateChanged);
			APEnvironment.OnlineMgr.OperatingStateChanged -= new OperatingStateChangedEventHandler(OnOperatingChange);
			APEnvironment.OnlineMgr.AfterApplicationLogin -= new AfterApplicationLoginEventHandler(OnlineMgr_AfterApplicationLogin);
			APEnvironment.OnlineMgr.AfterApplicationLogout -= new AfterApplicationLogoutEventHandler(OnlineMgr_AfterApplicationLogout);
			if (_ovr != null) {
				for (int i=0; i<_ovr.Length; i++) {
					if (_ovr[i] != null) {
						_ovr[i].Changed -= new OnlineVarRefEventHandler(OnOvrChanged);
						_ovr[i].Release();
						_ovr[i] = null;
					}
				}
			}
		}

		private void OnOperatingChange(object sender, OnlineEventArgs e) {
			PrepareWatchParameter();
		}

		private void OnApplicationStateChanged(object sender, OnlineEventArgs e) {
			IOnlineApplication app = APEnvironment.OnlineMgr.GetApplication(e.GuidObject);
			if (app == null)
				return;
			// A stopped application clears both state boxes, because the watched values no longer
			// describe the device.
			if (app.ApplicationState == ApplicationState.stopped) {
				_tbCurrentState.Text = string.Empty;
				_tbRequestedState.Text = string.Empty;
			}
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

		/// <summary>
		/// Reload runs here so that parameter changes are handled once the page is drawn, not
		/// inside the change event.
		/// </summary>
		private void EtherCATOnlinePage_Paint(object sender, PaintEventArgs e) {
			if (_bReload) {
				_bReload = false;
				Reload();
			}
		}

		public bool HasOnlineMode {
			get {
				return true;
			}
		}

		/// <summary>
		/// Computes a CRC-8 with polynomial 0x07 and start value 0xFF over the first uiSize bytes,
		/// shifting most significant bit first. For example, the single byte 0xFF gives 0xFF ^ 0xFF
		/// = 0, and eight shifts of 0 stay 0, so the result is 0x00.
		/// </summary>
		private byte CalcEEpromCRC(byte[] byData, uint uiSize) {

			byte wCRC = 0xff;
										
			for(uint i=0; i < uiSize; i++) {
				wCRC ^= byData[i];
								
				for(uint j=0; j < 8; j++) {
					if((wCRC & 0x80) != 0) {
						wCRC = (byte)((wCRC << 1) ^ 0x07);
					} else {
						wCRC <<= 1;
					}
				}
			}
			return wCRC;
		}

		// write into eprom via xml config data
		private void _btWriteEEpromXML_Click(object sender, EventArgs e)
		{
			// Builds a 28-byte EEPROM image. The configuration data is copied from index 0, so it
			// must fit in 28 bytes, and any bytes it does not reach stay zero.
			byte [] byData = new byte[28];
			_editor.XmlHelper.ConfigData.CopyTo(byData, 0);

			// The checksum covers bytes 0 to 13 and is stored in byte 14. It is computed before
			// bytes 16 to 27 are filled, so those fields are not part of it.
			byData[14] = CalcEEpromCRC(byData, 14u);

			// get vendor, product and revision from the slave parameters

			IConverterFromIEC languageConverter = APEnvironment.LanguageModelMgr.GetConverterFromIEC();
			string parameterValue;
			uint module_ident;
			uint product_code;
			uint revision_number;
			IConnector connSlave = ConnectorEditorFrame.GetConnector(ConnectorId, false);
			if (connSlave.HostParameterSet.Contains(ETCConstants.ETC_VENDORIDSLAVE))
			{
				parameterValue = connSlave.HostParameterSet.GetParameter(ETCConstants.ETC_VENDORIDSLAVE).Value;
				ConvertHelper.ConvertToUInt32(languageConverter,
																			parameterValue,
																			out module_ident);
				// BitConverter writes the four bytes in the machine's byte order. Vendor goes to
				// offset 16, product code to 20 and revision to 24, and a missing parameter leaves
				// its four bytes as they were after the copy.
				BitConverter.GetBytes(module_ident).CopyTo(byData, 16);
			}
			if (connSlave.HostParameterSet.Contains(ETCConstants.ETC_PRODUCTCODESLAVE))
			{
				parameterValue = connSlave.HostParameterSet.GetParameter(ETCConstants.ETC_PRODUCTCODESLAVE).Value;
				// The value is read through the IEC converter, like the vendor id.
				ConvertHelper.ConvertToUInt32(languageConverter,
																			parameterValue,
																			out product_code);
				BitConverter.GetBytes(product_code).CopyTo(byData, 20);
			}
			if (connSlave.HostParameterSet.Contains(ETCConstants.ETC_REVNUMBEROFSLAVE))
			{
				parameterValue = connSlave.HostParameterSet.GetParameter(ETCConstants.ETC_REVNUMBEROFSLAVE).Value;
				ConvertHelper.ConvertToUInt32(languageConverter,
																			parameterValue,
																			out revision_number);
				BitConverter.GetBytes(revision_number).CopyTo(byData, 24);
			}

			try {

				OnOffButtons(false);
				// The bar maximum equals the 28-byte image length, and the ticking callback wraps
				// at that count.
				_progress.Maximum = byData.Length;
				_bIsEEpromUpDownload = true;
				string message;
				IDeviceObject dev = ConnectorEditorFrame.GetAssociatedDeviceObject(false);
				APEnvironment.EthercatService.EEpromDownload(null,
																								dev,
																								byData,
																								out message, 
																								new EtherCATProgressCallback(progressTimerCallback));
				if (!string.IsNullOrEmpty(message))
				{
					// emit errormessage
					AddErrorMessage(message);
				}
				_bIsEEpromUpDownload = false;
				OnOffButtons(true);

			}
			catch (Exception ex)
			{
				_bIsEEpromUpDownload = false;
				OnOffButtons(true);
				AddErrorMessage(ex.Message);
			}
		}
	}
}
