/*
 * Validates the slaves configured under EtherNetIP scanners and reports the problems it finds as
 * messages. CheckAllSlaves walks each scanner's child devices and records an ENIPErrors entry in
 * two cases. The first is when a produced connection's RPI fails the scanner's RPI check. The
 * second is when two or more used connectors share an IP address. Each ENIPErrors holds its type,
 * the affected object and its format arguments, and derives from these its severity, text and
 * message position. ENIPMessage wraps an ENIPErrors as an IMessage. These messages are stored
 * under the single ENIPMessageCategory instance, so CheckAndShowErrors can clear old entries
 * before adding new ones.
 */
using System;
using System.Text;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Utilities;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditor;

namespace _3S.ElreVia.DeviceEditorCIP.EtherNetIP
{
    [TypeGuid("{DB09CFB5-5CB3-4928-84A5-41AAA307C744}")]
	public class ENIPMessageCategory : IMessageCategory
	{
		/// <summary>
		/// Created lazily on the first Instance access. The getter does no locking.
		/// </summary>
		private static ENIPMessageCategory s_instance;

		public static ENIPMessageCategory Instance
		{
			get
			{
				// The message storage clears and adds ENIP messages through Instance, so both
				// calls refer to this same object.
				if(s_instance == null)
					s_instance = new ENIPMessageCategory();
				return s_instance;
			}
		}

		public string Text 
		{
			get { return "ENIP";}
		}

		public System.Drawing.Icon Icon 
		{
			get { return null;}
		}
		
		public ENIPMessageCategory()
		{
		}

		static ENIPMessageCategory()
		{
		}
	}

    /// <summary>
    /// Presents an ENIP error or free text as an IMessage. It reports no project handle (-1), and a
    /// zero offset and length.
    /// </summary>
    public class ENIPMessage : IMessage
    {
        private long _lPosition;
        private string _stMessage;
        private Severity _severity;
        private Guid _objectGuid = Guid.Empty;

        /// <summary>
        /// This constructor leaves the position at its default of 0. The ENIPErrors constructor
        /// below copies the position from the error.
        /// </summary>
        public ENIPMessage(Guid objectGuid, string stText, Severity severity)
        {
            _objectGuid = objectGuid;
            _stMessage = stText;
            _severity = severity;
        }

        public ENIPMessage(ENIPErrors error)
        {
            _stMessage = error.ErrorText;
            _severity = error.severity;
            _objectGuid = error.ObjectGuid;
            _lPosition = error.ErrorPosition;
        }

        public int ProjectHandle
        {
            get { return -1; }
        }
        public Guid ObjectGuid
        {
            get { return _objectGuid; }
        }
        public long Position
        {
            get { return _lPosition; }
        }
        public short PositionOffset
        {
            get { return 0; }
        }
        public short Length
        {
            get { return 0; }
        }
        public string Text
        {
            get { return _stMessage; }
        }
        public Severity Severity
        {
            get { return _severity; }
        }
    }
    /// <summary>
    /// Custmized error messages shown for ENIP
    /// defined locally within the plugin
    /// </summary>
    public class ENIPErrors
    {
        /// <summary>
        /// Error category for ENIP
        /// </summary>
        public enum ENIPErrorType
        {
            RPI = 0,
            DUPLICATE_IP = 1,
        };

        //private fields
        private ENIPErrorType _eErrorType;
        /// <summary>
        /// Format arguments for ErrorText. An RPI error reads two of them and a duplicate-IP error
        /// reads one.
        /// </summary>
        private string[] _astParams;
        /// <summary>
        /// Each error type maps to a fixed message position. The constructor assigns it, and
        /// ErrorPosition and LanguageModel expose it.
        /// </summary>
        public const long POS_RPI = 922746880;
        public const long POS_IP = 922746881;
        private Guid _objectGuid;
        private long _lPosition;

        //Constructor
        internal ENIPErrors(ENIPErrorType eType, Guid objectGuid,  params string[] stParams)
        {
            _astParams = stParams; //params
            _objectGuid = objectGuid; //objectguid
            _eErrorType = eType; //type

            //constructor is called each time the CheckErrors() is called
            switch (_eErrorType)
            {
                // Any other enum value leaves the position at 0.
                case ENIPErrorType.RPI: 
                    _lPosition = POS_RPI;
                    break;
                case ENIPErrorType.DUPLICATE_IP:
                    _lPosition = POS_IP;
                    break;
            }
        }

        public string[] Params
        {
            get
            {
                return _astParams;
            }
        }

        internal Severity severity
        {
            get 
            {
                // Both defined error types resolve to Warning. Information is only the fallback
                // for other values.
                Severity eseverity = Severity.Information;

                if (_eErrorType == ENIPErrorType.RPI)
                    eseverity = Severity.Warning;
                else if (_eErrorType == ENIPErrorType.DUPLICATE_IP)
                    eseverity = Severity.Warning;
                return eseverity;
            }
        }
        internal Guid ObjectGuid
        {
            get
            {
                return _objectGuid;
            }

            set
            {
                _objectGuid = value;
            }
        }

        public virtual string ErrorText
        {
            get
            {
                string stErr = string.Empty;

                switch (_eErrorType)
                {
                    case ENIPErrorType.RPI:
                        // The first argument is the offending RPI and the second is the bus task
                        // cycle time, both already divided by 1000 by CheckAllSlaves.
                        stErr = string.Format (Strings.ErrorRPI, _astParams[0], _astParams[1]);
                        break;
                    case ENIPErrorType.DUPLICATE_IP:
                        stErr = string.Format(Strings.ErrorDuplicateIP, _astParams[0]);
                        break;
                }
                return stErr;
            }
        }

        public long ErrorPosition
        {
            get
            {
                return _lPosition;
            }
        }

        /// <summary>
        /// Builds brace-delimited directive lines from the error. The message GUID and position
        /// lines are emitted only when an object GUID is set. The severity line always follows. For
        /// example, an RPI error without an object yields only the line {warning '&lt;text&gt;'
        /// show_precompile}.
        /// </summary>
        public string LanguageModel
        {
            get
            {
                string stError = this.ErrorText;
                StringBuilder builder = new StringBuilder();
                string stMessageType;

                // Any severity other than error, information or warning produces an empty string.
                if (this.severity == Severity.Error)
                    stMessageType = "error";
                else if (this.severity == Severity.Information)
                    stMessageType = "info";
                else if (this.severity == Severity.Warning)
                    stMessageType = "warning";
                else
                    return string.Empty;

                if (_objectGuid != Guid.Empty)
                {
                    // The doubled braces in the format strings produce literal { and } characters
                    // in the output.
                    builder.Append(string.Format("{{messageguid '{0}'}}\n", this._objectGuid));
                    builder.Append(string.Format("{{p {0} }}\n", this.ErrorPosition));
                }

                builder.Append(string.Format("{{{0} '" + stError + "' show_precompile}}\n", stMessageType));
                return builder.ToString();
            }
        }
    }

    /// <summary>
    /// Checks for user settings in a scanner
    /// and validates those settings
    /// </summary>
    public class CheckENIPSettings
    {
        /// <summary>
        /// Host parameter holding the number of scanner inputs of a connector
        /// </summary>
        private const long NoOfScannerInputsParameterId = 0x10000000L;

        /// <summary>
        /// Host parameter holding the RPI of the first produced connection
        /// </summary>
        private const long FirstProducedConnectionRPIParameterId = 0x10000001L;

        /// <summary>
        /// Checks for slave specific user configurations are valid
        /// </summary>
        /// <param name="scannerdevice">scanner whose slaves are checked</param>
        private void CheckAllSlaves(IDeviceObject scannerdevice)
        {
            // A negative project handle skips the whole check.
            int hProj = scannerdevice.MetaObject.ProjectHandle;
            if (hProj >= 0)
            {
                IEditor[] editors = APEnvironment.Engine.EditorManager.GetEditors();
                EtherNetIPHelper.GetScannerConnector(scannerdevice);

                // Maps each IP address to the sub-devices using it. Every used connector adds its
                // device GUID, and any key with more than one entry is reported below.
                Dictionary<string, List<Guid>> IPUsed = new Dictionary<string, List<Guid>>();
                foreach (Guid subModuleGuid in scannerdevice.MetaObject.SubObjectGuids)
                {
                    IMetaObject metaObject = null;
                    metaObject = APEnvironment.ObjectMgr.GetObjectToRead(hProj, subModuleGuid);

                    // Only device objects among the scanner's children are examined.
                    if (typeof(IDeviceObject).IsAssignableFrom(metaObject.Object.GetType()))
                    {
                        bool isSubModuleOpen = false;
                        IDeviceEditorFrame editorDevice = null;
                        // If the child is open in a device editor frame, its device object is
                        // taken from that editor. This makes the check see the editor's current
                        // state rather than only the stored object.
                        foreach (IEditor ed in editors)
                        {
                            if (ed.ObjectGuid == subModuleGuid)
                            {
                                editorDevice = ed as IDeviceEditorFrame;
                                // An editor for this object that is not a device editor frame ends
                                // the search, and the stored object is used instead.
                                if (editorDevice == null)
                                    break;
                                isSubModuleOpen = true;
                                break;
                            }
                        }

                        IDeviceObject subModule = null;
                        if (!isSubModuleOpen)
                        {
                            subModule = CIPHelper.GetDeviceObject(metaObject);
                        }
                        else
                        {
                            subModule = editorDevice.GetDeviceObject(false);
                        }

                        if (subModule != null &&
                            subModule.DeviceIdentification.Type == (int)SupportedProtocol.EtherNetIP_Device)
                        {
                            //Check each connector
                            foreach (IConnector10 conn in subModule.Connectors)
                            {
                                if (EtherNetIPHelper.CheckChildConnectorUsed(conn))
                                {
                                    EthernetIPDevice device = new EthernetIPDevice(conn);

                                    // Checking RPI
                                    UInt32 N = 0;
                                    // When the parameter is missing or does not parse, N stays 0
                                    // and no RPI is checked for this connector.
                                    if (conn.HostParameterSet.Contains(NoOfScannerInputsParameterId))
                                    {
                                        UInt32.TryParse(conn.HostParameterSet.GetParameter(NoOfScannerInputsParameterId).Value, out N);
                                    }
                                    for (int i = 0; i < N; i++)
                                    {
                                        UInt32 RPI = device.GetRPI(FirstProducedConnectionRPIParameterId + i);
                                        if (!Helper.CheckRPI(RPI, (IDeviceObject2)scannerdevice))
                                        {
                                            //adding error to be displayed
                                            _liGenericErrors.Add(new ENIPErrors(ENIPErrors.ENIPErrorType.RPI, subModuleGuid, (RPI / 1000).ToString(), (CIPHelper.GetBusTaskCycleTime((IDeviceObject2)scannerdevice) / 1000).ToString()));
                                        }
                                    }

                                    // Checking duplicate IP
                                    string sIP = device.GetIP().ToUpperInvariant();
                                    if (!IPUsed.ContainsKey(sIP))
                                        IPUsed[sIP] = new List<Guid>();
                                    IPUsed[sIP].Add(subModuleGuid);
                                }
                            }
                        }
                    }
                }

                //Check if any IP is duplicated
                foreach (KeyValuePair<string, List<Guid>> kvpDuplicateIP in IPUsed)
                {
                    // Every sub-device sharing the address gets its own error, so two devices at
                    // the same IP produce two messages.
                    if (kvpDuplicateIP.Value.Count > 1)
                    {
                        string sIP = kvpDuplicateIP.Key;
                        foreach (Guid m in kvpDuplicateIP.Value)
                        {
                            _liGenericErrors.Add(new ENIPErrors(ENIPErrors.ENIPErrorType.DUPLICATE_IP, m, sIP));
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            // The error list is set to null after clearing, so the other members of this instance
            // cannot use it afterwards.
            this._liGenericErrors.Clear();
            this._liGenericErrors = null;
        }

        /// <summary>
        /// Checks for user errors in a ENIP controller
        /// and shows the error in the compile log
        /// </summary>
        /// <param name="masterGuids"></param>
        public void CheckAndShowErrors(ICollection<Guid> masterGuids)
        {
            //To check errors before, clearing older error messages
            APEnvironment.MessageStorage.ClearMessages(ENIPMessageCategory.Instance);

            int hProj = APEnvironment.Engine.Projects.PrimaryProject.Handle;
            if (hProj >= 0)
            {
                foreach (Guid masterGuid in masterGuids)
                {
                    IMetaObjectStub metaObjStub = APEnvironment.ObjectMgr.GetMetaObjectStub(hProj, masterGuid);
                    // A master is examined only if it is a device object, does not implement
                    // IHiddenObject, and no hidden-object adorner hides it.
                    if (typeof(IDeviceObject).IsAssignableFrom(metaObjStub.ObjectType) &&
                        !typeof(IHiddenObject).IsAssignableFrom(metaObjStub.ObjectType) &&
                        !APEnvironment.HiddenObjectAdorners.Any(hoa => hoa.ShouldBeHidden(metaObjStub)))
                    {
                        IMetaObject metaObject = APEnvironment.ObjectMgr.GetObjectToRead(hProj, masterGuid);
                        if (metaObject != null)
                        {
                            IDeviceObject deviceobject = CIPHelper.GetDeviceObject(metaObject);
                            if (deviceobject != null && deviceobject.DeviceIdentification.Type == (int)SupportedProtocol.EtherNetIP_Scanner)
                            {
                                CheckAllSlaves(deviceobject);
                                // Show the errors in compile log
                                ShowErrors();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks for user errors in a ENIP controller
        /// and shows on opening device editor
        /// </summary>
        /// <param name="masterGuids"></param>
        public void CheckErrors(ICollection<Guid> masterGuids)
        {
            int hProj = APEnvironment.Engine.Projects.PrimaryProject.Handle;
            if (hProj >= 0)
            {
                foreach (Guid masterGuid in masterGuids)
                {
                    IMetaObjectStub metaObjStub = APEnvironment.ObjectMgr.GetMetaObjectStub(hProj, masterGuid);
                    if (typeof(IDeviceObject).IsAssignableFrom(metaObjStub.ObjectType) &&
                        !typeof(IHiddenObject).IsAssignableFrom(metaObjStub.ObjectType) &&
                        !APEnvironment.HiddenObjectAdorners.Any(hoa => hoa.ShouldBeHidden(metaObjStub)))
                    {
                        IMetaObject metaObject = APEnvironment.ObjectMgr.GetObjectToRead(hProj, masterGuid);
                        if (metaObject != null)
                        {
                            IDeviceObject deviceobject = CIPHelper.GetDeviceObject(metaObject);
                            if (deviceobject != null && deviceobject.DeviceIdentification.Type == (int)SupportedProtocol.EtherNetIP_Scanner)
                            {
                                CheckAllSlaves(deviceobject);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Accessor property ENIPErrors
        /// </summary>
        public List<ENIPMessage> Errors
        {
            get
            {
                // A new list is built on every access, wrapping each collected error in an
                // ENIPMessage. Changing the returned list does not affect the collected errors.
                List<ENIPMessage> Errors = new List<ENIPMessage>();
                Errors.AddRange(_liGenericErrors.Select(error => new ENIPMessage(error)));
                return Errors;
            }
        }

        /// <summary>
        /// Display the Error in the compile log
        /// </summary>
        private void ShowErrors()
        {
            //Show the errors in compile log
            Errors.ForEach(error => APEnvironment.MessageStorage.AddMessage(ENIPMessageCategory.Instance, error));
        }

        /// <summary>
        /// Variable to store generic errors not specific to any device but general
        /// </summary>
        List<ENIPErrors> _liGenericErrors = new List<ENIPErrors>();

    }
}
