/*
 * Replaces the login command for projects where CoDeSysDeviceHelper.HasNextoPlcDevice finds the
 * PLC device, and runs the original command directly for all other projects. Before delegating, it
 * writes adapter names and MAC addresses read from the online device into network device
 * parameters, verifies Modbus tasks, and stops a redundant project whose non-redundant GVLs hold
 * AT-addressed variables. The original command then runs with IsExecutingOriginalCommand set,
 * while a one-shot AfterApplicationLogin handler compares the PLC's IP or network configuration
 * with the project and can log out and throw to cancel. Afterwards it saves a dirty project, opens
 * the I/O simulator in simulation mode, warns about an oversized archive, sets library band
 * blocking from the login state, and reloads some open editors. The nested NetworkAdapter and
 * MacAddress types carry the adapter list decoded from a tagged online service reply.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.Components;
using System.Text;
using _3S.ElreVia.Redundancy;
using _3S.ElreVia.Core.Views;
using System.Collections.Generic;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.ApplicationObject;
using Evsatro.DiagramEditor.Communication;
using Evsatro.DiagramEditor.Base.Helpers;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.DiagramEditor.Communication.ResumeNetwork;
using Evsatro.Resources;
using System.Globalization;
using Evsatro.Devices;
using CodeBase;
using CodeBase.Helper;
using System.IO;
using Evsatro.DiagramEditor.IoSimulator;
using Evsatro.Devices.ProjectUpdate;
using Evsatro.Utilities;
using _3S.ElreVia.Core.Device;
using Strings = Evsatro.Resources.Strings;

namespace Evsatro.DiagramEditor.Commands
{
    // Class just to implement an alternate Login function to CoDeSys
    [TypeGuid("{299ff057-6428-41c2-a491-a5949233d8be}")]
    public partial class CustomizedLoginActiveApplicationCommand : BaseOveriddenCommand
    {
        #region EtherCAT

        /// <summary>
        /// Group and command ids for the service call in GetAdapters; both are cast to ushort for
        /// IOnlineDevice.CreateService.
        /// </summary>
        internal enum CommandGroup : ushort
        {
            EtherCAT = 7
        }

        internal enum EtcCommands : ushort
        {
            GetMasterDeviceAddr = 119
        }

        /// <summary>
        /// One adapter entry built by GetAdapters from a reply tag. MacAddress holds 12 uppercase
        /// hex digits without separators, and stays null when the reply had no address tag for this
        /// adapter.
        /// </summary>
        private class NetworkAdapter
        {
            private string _name;
            private string _description;
            private string _macAddress;

            #region Properties
            public string Name
            {
                get { return _name; }
                set { _name = value; }
            }
            public string Description
            {
                get { return _description; }
                set { _description = value; }
            }
            public string MacAddress
            {
                get { return _macAddress; }
                set { _macAddress = value; }
            }
            #endregion

            /// <summary>
            /// Returns the MAC text, so displaying an adapter shows its address, or null if none
            /// was read.
            /// </summary>
            public override string ToString()
            {
                return MacAddress;
            }
        }

        /// <summary>
        /// Holds a 6-byte MAC and a validity flag. It can be filled from 12 hex digits, from 17
        /// characters with a separator after each pair, from a 6-byte array, or through the two
        /// numeric parts, and it renders back to hex strings only while valid.
        /// </summary>
        private class MacAddress
        {
            /// <summary>
            /// Parses st the same way SetMacAddress(string) does; an unparseable string leaves the
            /// address invalid with all six bytes zero.
            /// </summary>
            public MacAddress(string st)
            {
                SetMacAddress(st);
            }
            /// <summary>
            /// Starts invalid with six zero bytes; GetAdapters fills it later through
            /// SetMacAddress(byte[]).
            /// </summary>
            public MacAddress()
            {
            }
            #region Variables
            private bool _isValid;
            /// <summary>
            /// SetMacAddress(byte[]) replaces this reference with the caller's array instead of
            /// copying into it, while SetMacAddress(string) writes into the existing array.
            /// </summary>
            private byte[] _adr = new byte[6];
            #endregion
            #region Properties
            public bool IsValid
            {
                get { return _isValid; }
            }
            /// <summary>
            /// Returns the internal array itself, so writes through it change this address.
            /// </summary>
            public byte[] GetMacAddressArray
            {
                get { return _adr; }
            }
            /// <summary>
            /// Packs bytes 0 and 1 into the low 16 bits; for 00-1A-2B-3C-4D-5E it is 0x001A = 26.
            /// </summary>
            public uint FirstDWord
            {
                get
                {
                    if (IsValid)
                    {
                        // Byte 0 is the high byte of the pair; the upper 16 bits of the result are
                        // always zero.
                        return (((uint)(_adr[0])) << 8) + _adr[1];
                    }
                    else
                    {
                        return 0;
                    }
                }
                set
                {
                    // Only the low 16 bits of value are kept; anything above is masked off.
                    _adr[0] = (byte)((value & 0xFF00) >> 8);
                    _adr[1] = (byte)(value & 0x00FF);
                    // Marks the address valid even if bytes 2 to 5 were never set.
                    _isValid = true;
                }
            }
            /// <summary>
            /// Packs bytes 2 to 5 big-endian; for 00-1A-2B-3C-4D-5E it is 0x2B3C4D5E = 725372254.
            /// </summary>
            public uint SecondDWord
            {
                get
                {
                    if (IsValid)
                    {
                        return (((uint)(_adr[2])) << 24) + (((uint)_adr[3]) << 16) + (((uint)_adr[4]) << 8) + _adr[5];
                    }
                    else
                    {
                        return 0;
                    }
                }
                set
                {
                    // The mask is a long literal, so the shift is done in 64 bits before narrowing
                    // to byte; the most significant byte goes to _adr[2].
                    _adr[2] = (byte)((value & 0xFF000000L) >> 24);
                    _adr[3] = (byte)((value & 0x00FF0000) >> 16);
                    _adr[4] = (byte)((value & 0x0000FF00) >> 8);
                    _adr[5] = (byte)(value & 0x000000FF);
                    _isValid = true;
                }
            }
            /// <summary>
            /// Each byte becomes lowercase hex padded to two digits, and the whole string is
            /// uppercased at the end. Bytes 0x0A, 0x1B, ... give "0A1B..."; the result always has
            /// 12 characters while valid.
            /// </summary>
            public string GetMacAddress
            {
                get
                {
                    if (!IsValid)
                    {
                        return null;
                    }
                    string s = string.Empty;
                    for (int i = 0; i < 6; i++)
                    {
                        s += (_adr[i]).ToString("x", CultureInfo.InvariantCulture).PadLeft(2, '0');
                    }
                    return s.ToUpperInvariant();
                }
            }
            /// <summary>
            /// Same 12 digits as GetMacAddress, with dashes between pairs.
            /// </summary>
            public string GetDashedMacAddress
            {
                get
                {
                    if (!IsValid)
                    {
                        return null;
                    }
                    string s = string.Empty;
                    for (int i = 0; i < 6; i++)
                    {
                        s += (_adr[i]).ToString("x", CultureInfo.InvariantCulture).PadLeft(2, '0');
                    }

                    // Each offset is three past the last because every insert lengthens the
                    // string: 001A2B3C4D5E becomes 00-1A-2B-3C-4D-5E.
                    s = s.Insert(2, "-").Insert(5, "-").Insert(8, "-").Insert(11, "-").Insert(14, "-");

                    return s.ToUpperInvariant();
                }
            }
            #endregion

            #region Methods
            /// <summary>
            /// Accepts only a six-byte array; any other length clears the flag but keeps the
            /// previous bytes.
            /// </summary>
            public void SetMacAddress(byte[] address)
            {
                if (address.Length == 6)
                {
                    _adr = address;
                    _isValid = true;
                }
                else
                {
                    _isValid = false;
                }
            }
            /// <summary>
            /// On failure the previous bytes remain in the array but IsValid becomes false, so the
            /// getters return 0 or null.
            /// </summary>
            public void SetMacAddress(string st)
            {
                // ParseMacAddress has already checked every character, so GetDataFromHexString
                // receives 12 uppercase hex digits here.
                string s = ParseMacAddress(st);
                if (s != null)
                {
                    byte[] arr = GetDataFromHexString(s, 6);
                    for (int i = 0; i < 6; i++)
                    {
                        _adr[i] = arr[i];
                    }
                    _isValid = true;
                }
                else
                {
                    _isValid = false;
                }
            }
            #endregion

            #region Internal Methods
            /// <summary>
            /// Accepts 12 hex digits, or 17 characters from which positions 2, 5, 8, 11 and 14 are
            /// dropped whatever they hold. So 00-1A-2B-3C-4D-5E and 00:1A:2B:3C:4D:5E both give
            /// 001A2B3C4D5E. Any other length, or a non-hex character, gives null.
            /// </summary>
            private static string ParseMacAddress(string st)
            {
                if (st.Length == 12)
                {
                    string s = st.ToUpperInvariant();
                    for (int i = 0; i < 12; i++)
                    {
                        char c = s[i];
                        if (!(Char.IsDigit(c) ||
                               c == 'A' || c == 'B' || c == 'C' || c == 'D' || c == 'E' || c == 'F'))
                        {
                            return null;
                        }
                    }
                    return s;
                }
                else if (st.Length == 17)
                {
                    // Removes from the highest index down, so each index still refers to a
                    // position in the original string.
                    string s = st.Remove(14, 1).Remove(11, 1).Remove(8, 1).Remove(5, 1).Remove(2, 1).ToUpperInvariant();
                    for (int i = 0; i < 12; i++)
                    {
                        char c = s[i];
                        if (!(Char.IsDigit(c) ||
                               c == 'A' || c == 'B' || c == 'C' || c == 'D' || c == 'E' || c == 'F'))
                        {
                            return null;
                        }
                    }
                    return s;
                }
                else
                {
                    return null;
                }
            }
            /// <summary>
            /// Decodes length bytes from 2 × length characters. For byte i it reads character 2i+1
            /// as the low nibble first, then ORs in character 2i as the high nibble: "1A" gives
            /// 0x0A | 0x10 = 0x1A. A non-hex character makes the whole result null.
            /// </summary>
            private static byte[] GetDataFromHexString(string st, int length)
            {
                byte[] res = new byte[length];
                for (int i = 0; i < length; i++)
                {
                    char c = st[2 * i + 1];
                    if ('0' <= c && c <= '9')
                    {
                        res[i] = (byte)(c - '0');
                    }
                    else if ('a' <= c && c <= 'f')
                    {
                        res[i] = (byte)(10 + (c - 'a'));
                    }
                    else if ('A' <= c && c <= 'F')
                    {
                        res[i] = (byte)(10 + (c - 'A'));
                    }
                    else
                    {
                        return null;
                    }

                    // Process the other character
                    c = st[2 * i];
                    if ('0' <= c && c <= '9')
                    {
                        res[i] |= (byte)((c - '0') << 4);
                    }
                    else if ('a' <= c && c <= 'f')
                    {
                        res[i] |= (byte)((10 + (c - 'a')) << 4);
                    }
                    else if ('A' <= c && c <= 'F')
                    {
                        res[i] |= (byte)((10 + (c - 'A')) << 4);
                    }
                    else
                    {
                        return null;
                    }
                }
                return res;
            }
            #endregion
        }
        #endregion

        #region Constants and variables

        /// <summary>
        /// Section and key under which MaxSourceCode reads the source size limit from the CPU's
        /// target settings.
        /// </summary>
        private const string MasterToolTargetSectionName = "mastertool_configuration";
        private const string ParamNameMinimumRequiredFirmware = "minimum_required_firmware";
        private const string MaxSizeSourceCode = "max_source_code";
        /// <summary>
        /// Set to true only around the call to the original login in ExecuteBatch; other code can
        /// read it through IsExecutingOriginalCommand.
        /// </summary>
        private static bool _isExecutingOriginalCommand = false;
        
        /// <summary>
        /// Shared by OpenWaitForm, CloseWaitForm and SetWaitFormProgress. Null means no form is
        /// shown, so OpenWaitForm creates at most one at a time.
        /// </summary>
        private static WaitForm _waitForm;
        /// <summary>
        /// Last value passed to SetProgress; a newly opened form starts at this value.
        /// </summary>
        private static double _currentWaitFormProgress;

        #endregion

        #region Override abstract propeties 

        /// <summary>
        /// Gets a value indicating if the Original Login Command is being executed
        /// </summary>
        public static bool IsExecutingOriginalCommand
        {
            get { return _isExecutingOriginalCommand; }
        }

        /// <summary>
        /// Gets the maximum source code size configured in the target settings of the CPU
        /// </summary>
        public static int MaxSourceCode
        {
            get
            {
                // Walks from the CPU device to its target device, then reads max_source_code under
                // mastertool_configuration and converts it with the invariant culture. Each read
                // repeats the whole lookup. ExecuteBatch compares the result with a file length in
                // bytes.
                int projectHandle = SystemInstances.Engine.Projects.PrimaryProject.Handle;
                IDeviceObject cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
                IMetaObject targetDevice = (IMetaObject)CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId(projectHandle, cpuDevice.MetaObject.ObjectGuid);
                return Convert.ToInt32(TargetDevice.GetTargetSetting(CoDeSysDeviceHelper.GetDevice(projectHandle, targetDevice.ObjectGuid).DeviceIdentification, 
                    MasterToolTargetSectionName, MaxSizeSourceCode), CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Get OriginalLoginCommand Guid
        /// </summary>
        public override Guid OriginalCommandGuid
        {
            get { return CodeBase.Guids.CommandGuids.LoginActiveApplicationCommandGuid; }
        }

        /// <summary>
        /// Gets a value that determines whether the command is enabled or disable
        /// </summary>
        /// <param name="originalCommand">The original command</param>
        /// <returns> true if the command is enabled</returns>
        public override bool GetEnabled(ICommand originalCommand)
        {
            // Enabled only when the original command is enabled and the CPU passes the license
            // compatibility check.
            return originalCommand.Enabled && CoDeSysDeviceHelper.IsCpuCompatibleToLicense();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Executes the login, preparing the project before calling the original login command
        /// </summary>
        /// <param name="arguments">The arguments</param>
        /// <param name="originalCommand">The original command</param>
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            IProject project = SystemInstances.Engine.Projects.PrimaryProject;
            // Projects without that PLC device skip every step below and go straight to the
            // original command in the else branch.
            if (CoDeSysDeviceHelper.HasNextoPlcDevice(project.Handle))
            {
                // This call, the Modbus check and the redundancy check run before the try block,
                // so an exception from any of them ends the command before the original login runs
                // and without the finally cleanup.
                GetInformationsCorrectNetwork(project);
                ModbusHelper.VerifyModbusTasksFrom(CodeObject.Stubber.ToStub(CoDeSysDeviceHelper.GetCpuDevice(project.Handle)));
                // Throws CancelledByUserException when a redundant project has AT-addressed
                // variables in a non-redundant GVL, which stops the login here.
                VerifyVariablesWithAtInRedundantObjects(project);
                // Read after VerifyVariablesWithAtInRedundantObjects, which can set
                // project.ActiveApplication to the PLC's application; oapp is the online
                // application whose login state is tested after the original command.
                var appGuid = project != null ? project.ActiveApplication : Guid.Empty;
                IOnlineApplication oapp = AP.Deps.OnlineMgr.GetApplication(appGuid);
                OptionStorageHelper osh = new OptionStorageHelper(project.Handle, appGuid);
                // Sets the option to true once and never clears it here.
                if (!osh.IgnoreOutdatedDevdescsInTheFuture)
                {
                    osh.IgnoreOutdatedDevdescsInTheFuture = true;
                }

                try
                {
                    // Subscribed only for this login. OnAfterApplicationLogin removes itself on
                    // its first call, and the finally block removes it again in case the event
                    // never fired.
                    AP.Deps.OnlineMgr.AfterApplicationLogin += OnAfterApplicationLogin;
                    BehavioralHooks.SaveAllOpendedEditors();
                    EthernetIPHelper.GetInformationsOfNetworkToEthernetIP(project);
                    // Archive.prj beside the project file is deleted first, so any copy found
                    // after the original command was produced after this point. Its size is then
                    // checked against MaxSourceCode.
                    string projectArchivePath = Path.Combine(Path.GetDirectoryName(SystemInstances.Engine.Projects.PrimaryProject.Path),
                        "Archive.prj");
                    if (File.Exists(projectArchivePath))
                    {
                        File.Delete(projectArchivePath);
                    }

                   // Cleared again in the finally block when the original command throws.
                   _isExecutingOriginalCommand = true;
                    originalCommand.ExecuteBatch(arguments);
                    _isExecutingOriginalCommand = false;
                    // Saves only when the login left the project dirty and the helper allows
                    // saving.
                    if (project.Dirty && CoDeSysDeviceHelper.CanSaveProject)
                    {
                        project.Save();
                    }
                    // SetProgress sets an absolute value rather than adding to it, so the bar ends
                    // at 34 before CloseWaitForm closes the form.
                    if (oapp != null && oapp.IsLoggedIn)
                    {
                        OpenWaitForm();
                        SetProgress(33);
                        SetProgress(33);
                        SetProgress(34);
                        CloseWaitForm();
                    }

                    // In simulation mode the I/O simulator view is opened, and it is configured
                    // once its instance exists.
                    if (CoDeSysDeviceHelper.IsSimulationMode)
                    {
                        SystemInstances.Engine.Frame.OpenView(CodeBase.Guids.ObjectGuids.IoSimulatorFactoryGuid, null);
                        if (IoSimulatorWrapper.InstanceSimulator != null)
                        {
                            IoSimulatorWrapper.InstanceSimulator.SetIoSimulator();                        
                        }
                    }

                    // Warns only when the archive exists, its byte length exceeds the limit and
                    // the limit is positive, so a limit of 0 turns the check off. The message
                    // shows the limit in MiB: a limit of 41943040 bytes is shown as 40.
                    if (File.Exists(projectArchivePath) && new FileInfo(projectArchivePath).Length > CustomizedLoginActiveApplicationCommand.MaxSourceCode && CustomizedLoginActiveApplicationCommand.MaxSourceCode > 0)
                    {
                        VeltebexMessageBox.ShowMessage(string.Format(CultureInfo.InvariantCulture, Strings.Login_MoreThan40MB, CustomizedLoginActiveApplicationCommand.MaxSourceCode / 1048576));
                    }
                    return;
                }
                catch (DeviceNotConnectedException)
                {
                    // A device that cannot be reached ends the command without a message; the
                    // finally block still runs.
                    return;
                }
                finally
                {
                    _isExecutingOriginalCommand = false;
                    // Whatever the outcome of the login, BlockLibraryBands is called for every
                    // device category with false when not logged in and true when logged in.
                    if (!LoginHelper.IsLogged())
                    {
                        if (LibraryBrowserWrapper.InstanciaLib != null)
                        {
                            LibraryBrowserWrapper.InstanciaLib.BlockLibraryBands(DeviceCategories.All.ToArray(), false);
                        }
                    }
                    else
                    {
                        if (LibraryBrowserWrapper.InstanciaLib != null)
                        {
                            LibraryBrowserWrapper.InstanciaLib.BlockLibraryBands(DeviceCategories.All.ToArray(), true);
                        }
                    }
                    AP.Deps.OnlineMgr.AfterApplicationLogin -= OnAfterApplicationLogin;
                    
                    // Open views are matched by class name, and the listed editor and tool views
                    // are skipped.
                    foreach (IView view in SystemInstances.Engine.Frame.GetViews())
                    {
                        Type t = view.GetType();
                        if (!t.Name.Equals("DiagramEditor") && !t.Name.Equals("MessageView") && !t.Name.Equals("LibraryBrowserWrapper") && 
                            !t.Name.Equals("NavigatorControl") && !t.Name.Equals("DiagramEditorWrapper") && !t.Name.Equals("StartPageView"))
                        {
                            IEditorView editorView = view as IEditorView;
                            if (editorView != null)
                            {
                                IDeviceObject deviceEditor = editorView.Editor.GetObjectToRead().Object as IDeviceObject;
                                IExplicitConnector connectorEditor = editorView.Editor.GetObjectToRead().Object as IExplicitConnector;
                                // The type comes from the device identification for a device
                                // object, from ModuleType for a connector, and is 0 for any other
                                // object; only type 64 triggers a reload.
                                if ((deviceEditor != null ? deviceEditor.DeviceIdentification.Type : connectorEditor != null ? connectorEditor.ModuleType : 0) == 64)
                                {
                                    editorView.Editor.Reload();
                                }
                            }
                        }
                    }                    
                }
            }
            else
            {
                originalCommand.ExecuteBatch(arguments);
            }
        }

        /// <summary>
        /// Gets information of EtherCAT, Ethernet, EtherNet/IP.
        /// </summary>
        /// <param name="project">Current Project.</param>
        private static void GetInformationsCorrectNetwork(IProject project)
        {
            // Looks at each Ethernet connector of the CPU that has connector parameter 18 and
            // visits every module under its adapters. Type-64 devices get the host adapter name
            // and MAC through SetInformationInEthercatMaster. Devices that
            // EthernetIPHelper.IsEthernetIP accepts get the MAC set as scanner serial number on
            // each child module. Nothing is written in simulation mode.
            foreach (IExplicitConnector connectorCpu in EthernetHelper.EthernetConnectors(CoDeSysDeviceHelper.GetCpuDevice(project.Handle)))
            {
                // DefaultValue of this parameter holds the adapter name in quotes;
                // GeInformationInEthernetMACAddress matches it against the names the device
                // reports.
                IParameter6 mpEtherCatAdapter = ParameterHelper.GetConnectorParameter(18L, connectorCpu);
                if (mpEtherCatAdapter != null)
                {
                    IConnector ctr = connectorCpu;
                    foreach (IVarAdapter adapter in ctr.Adapters)
                    {
                        foreach (Guid guid in adapter.Modules)
                        {
                            IMetaObject device = SystemInstances.ObjectMgr.GetObjectToRead(project.Handle, guid);
                            IDeviceIdentification deviceInfo = null;
                            // If several properties are IDeviceProperty, the last one's
                            // identification wins.
                            foreach (IObjectProperty property in device.Properties)
                            {
                                IDeviceProperty prop = property as IDeviceProperty;
                                if (prop != null)
                                {
                                    deviceInfo = prop.DeviceIdentification;
                                }
                            }

                            if (deviceInfo != null && deviceInfo.Type == 64)
                            {

                                if (!CoDeSysDeviceHelper.IsSimulationMode)
                                {
                                    string nameOfNetwork = string.Empty;
                                    // Each call opens its own online connection through
                                    // GetEthernetAdapters to query the adapter list.
                                    string macAddressInformationInNetwork = GeInformationInEthernetMACAddress(ctr, mpEtherCatAdapter.DefaultValue, out nameOfNetwork);
                                    SetInformationInEthercatMaster(device, nameOfNetwork, macAddressInformationInNetwork);
                                }
                            }

                            IDeviceObject deviceEthernetIP = CoDeSysDeviceHelper.GetDevice(project.Handle,guid);
                            if (deviceEthernetIP != null && deviceEthernetIP.MetaObject != null && EthernetIPHelper.IsEthernetIP(deviceEthernetIP))
                            {
                                foreach (IConnector connector in deviceEthernetIP.Connectors)
                                {
                                    foreach (object adapterEthernetIP in connector.Adapters)
                                    {
                                        IVarAdapter adapterVar = adapterEthernetIP as IVarAdapter;
                                        if (adapterVar != null)
                                        {
                                            foreach (Guid devGuid in adapterVar.Modules)
                                            {
                                                IDeviceObject deviceEthernetIPSlave = CoDeSysDeviceHelper.GetDevice(project.Handle, devGuid);
                                                if (deviceEthernetIPSlave != null && !CoDeSysDeviceHelper.IsSimulationMode)
                                                {
                                                    string nameOfNetwork = string.Empty;
                                                    // The adapter name still comes from the CPU
                                                    // connector's parameter, while the online query goes
                                                    // to the host of this device connector. The query
                                                    // repeats for every child module.
                                                    string macAddressInformationInNetwork = GeInformationInEthernetMACAddress(connector, mpEtherCatAdapter.DefaultValue, out nameOfNetwork);
                                                    EthernetIPHelper.SetScannerSerialNumber(deviceEthernetIPSlave, macAddressInformationInNetwork); 
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets information in MAC address of Ethernet-EtherCAT
        /// </summary>
        /// <param name="conectorEthercat">conector Ethercat</param>
        /// <param name="ethName">Name of Ethercat</param>
        /// <param name="nameOfEth">Name Of Eth</param>
        /// <returns></returns>
        private static string GeInformationInEthernetMACAddress(IConnector conectorEthercat, string ethName, out string nameOfEth)
        {
            // The adapter list is fetched once for the loop. The name is the text between the
            // first two apostrophes of ethName, so "'ETH1'" gives "ETH1", compared exactly with
            // each adapter name. The first match returns its name and 12-digit MAC; no match gives
            // empty strings for both.
            foreach (NetworkAdapter adap in GetEthernetAdapters(conectorEthercat as IConnector3))
            {
                if (ethName.Split('\'')[1] == adap.Name)
                {
                    nameOfEth = adap.Name;
                    return adap.MacAddress;
                }
            }
            nameOfEth = string.Empty;
            return string.Empty;
        }

        /// <summary>
        /// Sets the MAC address in Master Ethercat
        /// </summary>
        /// <param name="deviceEthercat">Device Ethercat</param>
        /// <param name="ethName">Name of Ethercat</param>
        /// <param name="macAddress">Mac Address CPU</param>
        private static void SetInformationInEthercatMaster(IMetaObject deviceEthercat, string ethName, string macAddress)
        {
            // Writes the interface name and the MAC into host parameters of the connector
            // ParameterHelper.GetConnector finds for 64. FirstDWord and SecondDWord are each
            // written to two parameters as invariant decimal text. A parameter is assigned only
            // when its text differs, and wasUpdate records whether any did.
            bool wasUpdate = false;
            // With MAC 001A2B3C4D5E the parts become "26" and "725372254"; an empty or unparseable
            // MAC leaves the address invalid, so both parts become "0".
            MacAddress mac = new MacAddress(macAddress);
            IConnector conn1 = ParameterHelper.GetConnector(deviceEthercat.Object as IDeviceObject, 64);
            IParameter param1 = conn1.HostParameterSet.GetParameter(805457920L); //CONFIGURATION_HOST Par_Eth_Interface_Name
            // The name is wrapped in apostrophes with a space before the closing one: "ETH1"
            // becomes "'ETH1 '". The comparison uses that same form.
            if (!string.Format(CultureInfo.InvariantCulture, "'{0} '", ethName).Equals(param1.Value))
            {
                param1.Value = string.Format(CultureInfo.InvariantCulture, "'{0} '", ethName);
                wasUpdate = true;
            }
            IParameter param2 = conn1.HostParameterSet.GetParameter(1073741829L); //CONFIGURATION_HOST Par_MAC_Part_1
            if(!mac.FirstDWord.ToString(CultureInfo.InvariantCulture).Equals(param2.Value))
            {
                param2.Value = mac.FirstDWord.ToString(CultureInfo.InvariantCulture);
                wasUpdate = true;
            }
            IParameter param3 = conn1.HostParameterSet.GetParameter(1073741830L); // CONFIGURATION_HOST Par_MAC_Part_2
            if (!mac.SecondDWord.ToString(CultureInfo.InvariantCulture).Equals(param3.Value))
            {
                param3.Value = mac.SecondDWord.ToString(CultureInfo.InvariantCulture);
                wasUpdate = true;
            }
            IParameter param4 = conn1.HostParameterSet.GetParameter(1073741831L); // CONFIGURATION_HOST Par_MAC_Part_1_1
            if (!mac.FirstDWord.ToString(CultureInfo.InvariantCulture).Equals(param4.Value))
            {
                param4.Value = mac.FirstDWord.ToString(CultureInfo.InvariantCulture);
                wasUpdate = true;
            }
            IParameter param5 = conn1.HostParameterSet.GetParameter(1073741832L); // CONFIGURATION_HOST  Par_MAC_Part_2_1
            if (!mac.SecondDWord.ToString(CultureInfo.InvariantCulture).Equals(param5.Value))
            {
                param5.Value = mac.SecondDWord.ToString(CultureInfo.InvariantCulture);
                wasUpdate = true;
            }

            // The object is fetched for modification and stored back even when nothing changed,
            // with wasUpdate passed to SetObject.
            IMetaObject updEthercat = SystemInstances.ObjectMgr.GetObjectToModify(deviceEthercat);
            SystemInstances.ObjectMgr.SetObject(updEthercat, wasUpdate, null);
        }

        /// <summary>
        /// Internal method to get Ethernet adapters.
        /// </summary>
        /// <param name="connector">Ethernet or EtherCAT connector</param>
        /// <returns></returns>
        private static List<NetworkAdapter> GetEthernetAdapters(IConnector3 connector)
        {
            // Creates an online device for the connector's host. An empty host guid or a null
            // online device gives an empty list, while a device that does not connect makes
            // GetAdapters throw DeviceNotConnectedException.
            List<NetworkAdapter> res = new List<NetworkAdapter>();
            Guid deviceObjectGuid = connector.GetHost().MetaObject.ObjectGuid;
            if (deviceObjectGuid != Guid.Empty)
            {
                IOnlineDevice dev = AP.Deps.OnlineMgr.CreateOnlineDevice(deviceObjectGuid);
                if (dev != null)
                {
                    foreach (NetworkAdapter mac in GetAdapters(dev))
                    {
                        res.Add(mac);
                    }
                }
            }
            return res;
        }

        /// <summary>
        ///   Checks whether the preserve target setting is enabled on the target device implementing the given application.
        /// </summary>
        /// <param name="appObjectGuid"> The application id.</param>
        /// <param name="project">The current project</param>
        /// <returns> True in case the preserve application setting is enabled, false otherwise.</returns>
        private static bool HasPreserveAppTargetSetting(Guid appObjectGuid, IProject project)
        {
            // Resolves the application object, then its device, then reads
            // online\download\preserve-application from that device's target settings with false
            // as default. A null project or any exception along the way also gives false.
            try
            {
                if (project == null)
                {
                    return false;
                }
                IOnlineApplicationObject appObject = (IOnlineApplicationObject)SystemInstances.ObjectMgr.GetObjectToRead(project.Handle, appObjectGuid).Object;
                IDeviceObject appDevice = (IDeviceObject)SystemInstances.ObjectMgr.GetObjectToRead(project.Handle, appObject.DeviceGuid).Object;
                return SystemInstances.TargetSettingsMgr.Settings.GetTargetSettingsById(appDevice.DeviceIdentification).GetBoolValue("online\\download\\preserve-application", false);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Opens the wait form
        /// </summary>
        private static void OpenWaitForm()
        {
            // Does nothing while a form is already open. The OEM message is formatted with the
            // product name, the form is owned by the main frame window, and the stored progress is
            // applied right away.
            if (_waitForm == null)
            {
                _waitForm = new WaitForm();
                string message = CodeBase.Customization.Oem.GetString("CustomizedLogin_PleaseWait");
                _waitForm.Show(SystemInstances.FrameForm.Handle, string.Format(CultureInfo.InvariantCulture, message, ProductOEMCustomization.Name));
                SetWaitFormProgress();
            }
        }

        /// <summary>
        /// Closes the wait form
        /// </summary>
        private static void CloseWaitForm()
        {
            if (_waitForm != null)
            {
                // The field is cleared right after CloseDelayed, so a later OpenWaitForm creates a
                // new form instead of reusing this one.
                _waitForm.CloseDelayed();
                _waitForm = null;
            }
        }

        /// <summary>
        /// Sets the wait form progress
        /// </summary>		
        private static void SetWaitFormProgress()
        {
            if (_waitForm != null)
            {
                // The double is truncated toward zero: 33.9 shows as 33.
                _waitForm.ProgressBar = (int)_currentWaitFormProgress;
            }
        }

        /// <summary>
        /// Sets the progress status in the wait form
        /// </summary>
        /// <param name="value">The progress value</param>
        private static void SetProgress(double value)
        {
            // The value is stored even when no form is open and becomes the starting progress of
            // the next form.
            _currentWaitFormProgress = value;
            SetWaitFormProgress();
        }

        /// <summary>
        /// Verifies if the Cpu IPAddress on the project is not bigger than the CPu IP Address on
        /// the project Network Configuration. In case exists, this method shows an error.
        /// </summary>
        private static void CheckIPAddressChange()
        {
            // Takes one of two paths. If an active network configuration can be read from the PLC,
            // it is compared with one built from the project CPU, either whole or for the one
            // channel SelectedNetLogOnCheck picks. Otherwise the first Ethernet IP of the project
            // CPU is compared with the active device IP. On a mismatch the user is asked, and a
            // refusal calls CancelOperation, which logs out and throws.
            int projectHandle = SystemInstances.Engine.Projects.PrimaryProject.Handle;
            CommunicationServices.Instance.GetActiveNetworkConfigurationPLC();
            if (CommunicationServices.Instance.ActiveNetworkConfiguration != null)
            {
                NetworkConfiguration networkConfiguration = NetworkConfiguration.CreateFromCpu();
                if (BehavioralHooks.SelectedNetLogOnCheck != NetChannelEnum.NotSelected)
                {
                    // The enum value is used directly as the channel index into both
                    // configurations.
                    int path = (int)BehavioralHooks.SelectedNetLogOnCheck;
                    NetworkConfiguration netCof = CommunicationServices.Instance.ActiveNetworkConfiguration;
                    // If ChannelsCount is 0 or the selected channel differs, control falls through
                    // to the warning question below.
                    if (netCof.ChannelsCount > 0 && netCof.Channels[path].Equals(networkConfiguration.Channels[path]))
                    {
                        return;
                    }
                }
                else if (CommunicationServices.Instance.ActiveNetworkConfiguration.Equals(networkConfiguration))
                {
                    return;
                }
                // Any answer other than Yes cancels; Yes returns and lets the login continue.
                if (VeltebexMessageBox.ShowQuestion(CodeBase.Customization.Oem.GetString("BehavioralHooks_IpChangeWarning"), MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    CancelOperation(Strings.BehavioralHooks_OperationCanceled);
                }
                return;
            }
            // Reached only when no active network configuration could be read.
            CommunicationServices.Instance.GetActiveDeviceIPAddress();
            if (!string.IsNullOrEmpty(CommunicationServices.Instance.ActiveDeviceIP))
            {
                IDeviceObject dev = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
                Guid devGuid = dev != null ? dev.MetaObject.ObjectGuid : Guid.Empty;
                IMetaObjectStub targetDeviceGuid = CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId(SystemInstances.Engine.Projects.PrimaryProject.Handle, devGuid);
                // Takes the first device of category 43000 from the configuration of the CPU's
                // target device and uses it as the CPU.
                ICpuDevice cpu = Evsatro.Devices.DeviceData.Configuration.FindConfigurationForTarget(targetDeviceGuid.ProjectHandle, targetDeviceGuid.ObjectGuid).GetDevicesByCategory(43000)[0] as ICpuDevice;
                string ip = CpuDeviceMethods.GetFirstEthernetConnectorIP(cpu);
                // The question is skipped for the device identification id excluded here, even
                // when the IPs differ.
                if (!ip.Equals(CommunicationServices.Instance.ActiveDeviceIP) && ((IDeviceObject)cpu.DeviceObject).DeviceIdentification.Id != NX3030.DeviceIdentificationId)
                {
                    // Only Cancel stops the login; OK continues.
                    if (VeltebexMessageBox.ShowQuestion(string.Format(CultureInfo.InvariantCulture, Strings.BehavioralHooks_IpChangeAlert, ip, CommunicationServices.Instance.ActiveDeviceIP),
                        Strings.BehavioralHooks_Warning, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    {
                        CancelOperation(Strings.BehavioralHooks_OperationCanceled);
                    }
                }                
            }
        }

        /// <summary>
        /// Cancels an operation
        /// </summary>
        /// <param name="message">The cancel message</param>
        /// <exception cref="OnlineCancelException">When getting the OnlineCancelEventArgs.Exception </exception>
        private static void CancelOperation(string message)
        {
            // Never returns normally. It builds cancel arguments for the CPU device (an empty guid
            // if there is none), logs out the active application when it is logged in, and throws
            // the exception the arguments hold after Cancel has been given the message.
            IDeviceObject dev = CoDeSysDeviceHelper.GetCpuDevice(SystemInstances.Engine.Projects.PrimaryProject.Handle);
            OnlineCancelEventArgs event_args = new OnlineCancelEventArgs(dev != null ? dev.MetaObject.ObjectGuid : Guid.Empty);
            IOnlineApplication app = AP.Deps.OnlineMgr.GetApplication(CoDeSysDeviceHelper.ActiveAppObjectGuid);
            if (app != null && app.IsLoggedIn)
            {
                app.Logout();
            }
            event_args.Cancel(new Exception(message));
            throw event_args.Exception;
        }

        /// <summary>
        /// Unsubscribes the event that checks if the IP Address has changed.
        /// Checks if the IP Address has changed.
        /// Check firmware version.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The OnlineEventArguments for the event</param>
        private static void OnAfterApplicationLogin(object sender, OnlineEventArgs e)
        {
            // Removes itself first, so it runs once per subscription even if the event fires
            // again. If the IP check throws through CancelOperation, the firmware check below is
            // skipped.
            AP.Deps.OnlineMgr.AfterApplicationLogin -= OnAfterApplicationLogin;
            // The project's constraints are checked by ProjectConstraintsVerifier when the login compiles.
            CheckIPAddressChange();            
            // The verifier tells the user itself when the firmware is too old.
            AP.Deps.FirmwareVersionVerifier.CheckFirmwareVersion();
        }

        /// <summary>
        /// Verifies if the redundant gvl variables have a address set in the algorithm. This method cleans the Compiler Messages and if finds any error will throw a Cancel By User Exception
        /// The addresses will only be added in the memory map for the application and therfore will not be compiled
        /// </summary>
        private static void VerifyVariablesWithAtInRedundantObjects(IProject project)
        {
            // Clears earlier compilation messages, then reconciles the BehavioralHooks request and
            // modified lists with the areas now in the redundancy object and makes the PLC's
            // application active. In a redundant project it then reports an error and throws
            // CancelledByUserException when a requested GVL that is neither a current nor a
            // default non-redundant area declares a variable with an address.
            SystemInstances.MessageStorage.ClearMessages(ProjectConstraintsVerifier.CompilationMessages);

            IRedundancyObject redObj = ObjectMgrHelper.FindObject<IRedundancyObject>(project.Handle, null);
            // This validation confirm the user choose resolve the variable without address
            if (redObj != null && redObj.NonRedundantAreas.Count > 0)
            {
                // For each current area that has a request with the same ObjectGuid, Remove is
                // called on RequestNonRedundant with the current area object.
                foreach (INonRedundantArea redObj2 in redObj.NonRedundantAreas)
                {
                    if (BehavioralHooks.RequestNonRedundant.Find(delegate(_3S.ElreVia.Redundancy.INonRedundantArea nonRed)
                        {
                            return nonRed.ObjectGuid == redObj2.ObjectGuid;
                        }) != null)
                    {
                        BehavioralHooks.RequestNonRedundant.Remove(redObj2);
                    }
                }
                // Each previously recorded area that is no longer current becomes a request. With
                // ModifiedNonRedundant {A, B} and current areas {A}, B is added to the requests.
                for (int i1 = 0; i1 < BehavioralHooks.ModifiedNonRedundant.Count; i1++)
                {
                    INonRedundantArea nonRedObj = BehavioralHooks.ModifiedNonRedundant[i1];
                    if (redObj.NonRedundantAreas.Find(delegate(_3S.ElreVia.Redundancy.INonRedundantArea nonRed)
                        {
                            return nonRed.ObjectGuid == nonRedObj.ObjectGuid;
                        }) == null)
                    {
                        BehavioralHooks.RequestNonRedundant.Add(nonRedObj);
                    }
                }
                // ModifiedNonRedundant becomes the redundancy object's current list itself, so the
                // next call compares against this state.
                BehavioralHooks.ModifiedNonRedundant = redObj.NonRedundantAreas;
            }
            else if (BehavioralHooks.ModifiedNonRedundant.Count > 0 && redObj != null && redObj.NonRedundantAreas.Count == 0)
            {
                // When every area has been removed, the request list is replaced by a copy of all
                // previously recorded areas; ModifiedNonRedundant is left unchanged in this
                // branch.
                BehavioralHooks.RequestNonRedundant = new List<INonRedundantArea>(BehavioralHooks.ModifiedNonRedundant);
            }

            int projectHandle = project.Handle;
            IDeviceObject dev = CoDeSysDeviceHelper.GetNextoPlcDevice(project.Handle, false);
            IMetaObjectStub appStub = null;
            if (dev != null)
            {
                Guid devGuid = dev.MetaObject.ObjectGuid;
                if (devGuid != Guid.Empty)
                {
                    IMetaObjectStub app = CoDeSysDeviceHelper.FindObjectInProject(project.Handle, devGuid, typeof(IApplicationObject));
                    if (app != null)
                    {
                        Guid appGuid = app.ObjectGuid;
                        // Makes the PLC device's application the active one before the precompile
                        // context is read; appStub is the application stub found under that
                        // device.
                        project.ActiveApplication = appGuid;
                    }
                    appStub = app;
                }
            }

            IPreCompileContext compCtx = SystemInstances.LanguageModelMgr.GetPrecompileContext(appStub.ObjectGuid);
            // Without a precompile context for the application there are no signatures to check.
            if (compCtx == null)
            {
                return;
            }

            IDeviceObject cpu = CoDeSysDeviceHelper.GetCpuDevice(project.Handle);
            // Redundancy counts as enabled at cluster level or on the CPU. Otherwise the AT check
            // is skipped, but the list reconciliation above has already taken effect.
            bool isRedundant = RedundancyHelper.IsClusterRedundantEnabled(projectHandle) ||
                                RedundancyHelper.IsCpuRedundancyEnable(cpu.MetaObject);
            if (!isRedundant)
            {
                return;
            }
            List<Guid> nonRedundantGVL = new List<Guid>();
            if (redObj != null)
            {
                foreach (INonRedundantArea area in BehavioralHooks.RequestNonRedundant)
                {
                    nonRedundantGVL.Add(area.ObjectGuid);
                }

                bool needSave = false;
                // Stops at the first offending GVL, so at most one error is reported before the
                // exception.
                foreach (ISignature symb in compCtx.AllSignatures)
                {
                    if (nonRedundantGVL.Contains(symb.ObjectGuid))
                    {
                        bool found = true;
                        foreach (INonRedundantArea area in redObj.NonRedundantAreas)
                        {
                            if (area.ObjectGuid == symb.ObjectGuid)
                            {
                                found = false;
                                break;
                            }
                        }

                        foreach (INonRedundantArea area in redObj.DefaultNonRedundantAreas)
                        {
                            // Default areas are matched by name without regard to case, not by
                            // guid.
                            if (area.Name.ToUpper(CultureInfo.InvariantCulture) == symb.Name.ToUpper(CultureInfo.InvariantCulture))
                            {
                                found = false;
                                break;
                            }
                        }
                        if (!found)
                        {
                            continue;
                        }

                        foreach (IVariable var in symb.All)
                        {
                            // A single variable with an AT address is enough; the error is
                            // attached to the redundancy object's guid.
                            if (var.Address != null)
                            {
                                ProjectConstraintsVerifier.NotifyError(redObj.MetaObject.ObjectGuid, -1, Strings.TargetDevice_VariableWithATInRedundantGvlAndRedundantProject);
                                needSave = true;
                                break;
                            }
                        }
                    }
                    if (needSave)
                    {
                        break;
                    }
                }
                if (needSave)
                {
                    // Cancels the login in ExecuteBatch, which calls this method outside its try
                    // block.
                    throw new CancelledByUserException();
                }
            }
        }

        /// <summary>
        /// Reads the device adapters.
        /// </summary>
        /// <param name="dev">The device</param>
        /// <returns>A list with the available device adapters</returns>
        /// <exception cref="DeviceNotConnectedException">When device is not connected</exception>
        private static NetworkAdapter[] GetAdapters(IOnlineDevice dev)
        {
            uint NAME = 2;					// std_adapter_name
            uint DESCRIPTION = 3;			// std_adapter_description
            uint MAC_ADDRESS = 4;			// std_adapter_adr

            // Connects, runs the service selected by CommandGroup.EtherCAT and
            // EtcCommands.GetMasterDeviceAddr, and turns each top-level container tag of the reply
            // into one NetworkAdapter. Name, description and MAC come from its child data tags by
            // id. The device is disconnected after the reply is read; if it does not connect,
            // DeviceNotConnectedException is thrown.
            dev.Connect();
            if (dev.IsConnected)
            {
                ITaggedServiceWriter jm1 = dev.CreateService((ushort)CommandGroup.EtherCAT, (ushort)EtcCommands.GetMasterDeviceAddr);
                IServiceReader ir1 = dev.ExecuteService(jm1);
                ArrayList list = new ArrayList();
                foreach (IServiceTagReader str in ir1)
                {
                    // Top-level data tags are skipped; only container tags describe an adapter.
                    if (str.IsDataTag)
                        continue;
                    MacAddress mac = new MacAddress();
                    NetworkAdapter net = new NetworkAdapter();
                    // Child tags with other ids are ignored, and a missing tag leaves that
                    // property null.
                    foreach (IServiceTagReader istr in str)
                    {
                        if (istr.IsDataTag)
                        {
                            if (istr.TagId == MAC_ADDRESS)
                            {
                                // A new MacAddress is created for each adapter, so the array it
                                // keeps by reference belongs to this adapter alone.
                                byte[] macArray = istr.ReadBytes(6);
                                mac.SetMacAddress(macArray);
                                // Gives 12 uppercase hex digits, or null when the tag did not
                                // yield exactly six bytes.
                                net.MacAddress = mac.GetMacAddress;
                            }
                            else if (istr.TagId == NAME)
                            {
                                // Read as ASCII; GeInformationInEthernetMACAddress later compares
                                // this name exactly with the name taken from the connector
                                // parameter.
                                net.Name = istr.ReadString(Encoding.ASCII);
                            }
                            else if (istr.TagId == DESCRIPTION)
                            {
                                net.Description = istr.ReadString(Encoding.ASCII);
                            }
                        }
                    }
                    list.Add(net);
                }
                // Copies the untyped list into a typed array, keeping the order of the reply.
                NetworkAdapter[] res = new NetworkAdapter[list.Count];

                for (int i = 0; i < list.Count; i++)
                {
                    res[i] = (NetworkAdapter)list[i];
                }
                dev.Disconnect();

                return res;
            }
            throw new DeviceNotConnectedException("Not logged in to device");
        }

        #endregion
    }
}
