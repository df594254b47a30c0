using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.ComponentModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;

using System.IO;
using System.Xml;

namespace _3S.ElreVia.DeviceEditorProfibusSlave
{

	class CompileError
	{
		internal Guid objectGuid;
		internal String errorMessage;

		internal CompileError(Guid objectGuid, String errorMessage)
		{
			this.objectGuid = objectGuid;
			this.errorMessage = errorMessage;
		}
	}
	
	class ErrorLanguageModel
	{
	    /// <summary>
	    /// This fixed GUID is the POU id of the generated model, and OnCompile uses it to remove
	    /// that model again, so both uses must keep the same value.
	    /// </summary>
	    public static readonly Guid ProfibusDeviceErrorGuid = new Guid("{EB279B2E-88C7-49F5-97B4-DC546FAF4EB9}");

        /// <summary>
        /// Builds the body text from the errors and wraps it in a language-model element holding
        /// one pou element. For example, one error for device G with message M gives "{messageguid
        /// 'G'}\n{error 'M' show_compile}\n\r", with G in the default hyphenated GUID format.
        /// </summary>
        internal static String Create(Guid applicationGuid, List<CompileError> compileErrors)
		{
			// the error message
			String errMsg = String.Empty;

			// retrieve error string from list
			// intermediate container to collect error messages
			StringBuilder builder = new StringBuilder();	
			foreach (CompileError error in compileErrors) 
			{
				builder.Append("{messageguid '" + error.objectGuid + "'}\n");
				builder.Append("{error '" + error.errorMessage + "' show_compile}\n\r");

			}  
				
			errMsg = builder.ToString();
			
			
			// create the XML document
			StringWriter stringWriter = new StringWriter();
			// Without a WriteStartDocument call, no XML declaration is written, so the result
			// starts directly with the language-model element.
			XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter);

			// create the XML for out language model
			xmlWriter.WriteStartElement("language-model");

			// set application ID
			xmlWriter.WriteAttributeString("application-id", XmlConvert.ToString(applicationGuid));
			// The application-id attribute must be written before this call, because attributes
			// can only follow an open start tag.
			xmlWriter.WriteStartElement("pou");

			// POU ID (fake a GUID object)
			xmlWriter.WriteAttributeString("id", XmlConvert.ToString(ProfibusDeviceErrorGuid));

			// POU name
			string name = "Profibus_Errors";
			xmlWriter.WriteAttributeString("name", name);

			// write interface string code without variables
			string interfaceFormat = "\r\n{{attribute 'signature_flag' := '1073741824'}}\r\n{{implicit}}\r\nPROGRAM {0}\r\nVAR\r\nEND_VAR\r\n";
				
			// write body string format with errMsg
			string bodyFormat = "\r\n{0}\r\n";   

			// The doubled braces in interfaceFormat are escapes for string.Format, so the output
			// holds single braces: "{attribute ...}", "{implicit}", then "PROGRAM Profibus_Errors"
			// with an empty VAR block.
			string _interface = string.Format(interfaceFormat, name);
			string _body = string.Format(bodyFormat, errMsg);

			// write the XML elements back to the XmlWriter
			xmlWriter.WriteElementString("interface", _interface);
			// WriteElementString escapes characters such as & and < in the text, so the error
			// messages cannot break the XML structure.
			xmlWriter.WriteElementString("body", _body);

			// close all remaining tags
			// this is 2 end tags as </pou></language-model>
			xmlWriter.WriteEndElement();
			xmlWriter.WriteEndElement();

			// close the XML writer
			xmlWriter.Close();

			// The StringWriter still returns its accumulated text after the XmlTextWriter has been
			// closed.
			return stringWriter.ToString();

		}
	}
	
    /// <summary>
    /// Static, stateless helpers for tree and connector lookups. The instance that
    /// DPDeviceConfigController creates carries no data.
    /// </summary>
    class ConfigManager
    {
	    internal static Guid GetPLCGuid(IDeviceManagerInfo masterInfo)
	    {
		    return GetPLCGuid(masterInfo.ProjectHandle, masterInfo.ObjectGuid);
	    }

	    /// <summary>
	    /// Returns the GUID of the topmost ancestor, or Guid.Empty when the object GUID is empty or
	    /// the object does not exist.
	    /// </summary>
	    internal static Guid GetPLCGuid(int projectHandle, Guid objectGuid)
	    {
	        IMetaObjectStub stub = GetHostStub(projectHandle, objectGuid);
            if (stub != null)
	        {
	            return stub.ObjectGuid;
	        }

	        return Guid.Empty;
        }

        /// <summary>
        /// Climbs from the given object through ParentObjectGuid until a stub has no parent, and
        /// returns that root stub. For example, application A under root P returns P's stub. It
        /// returns null for an empty or missing GUID.
        /// </summary>
        internal static IMetaObjectStub GetHostStub(int nProjectHandle, Guid ObjectGuid)
        {
            if (ObjectGuid != Guid.Empty && APEnvironment.ObjectMgr.ExistsObject(nProjectHandle, ObjectGuid))
            {
                IMetaObjectStub stub = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, ObjectGuid);
                while (stub.ParentObjectGuid != Guid.Empty)
                    stub = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, stub.ParentObjectGuid);
                return stub;
            }
            return null;
        }
        
        /// <summary>
        /// Returns the first Device-type child connector that has a module plugged into a slot
        /// adapter, or null if there is none. Both DPDeviceData and UpdateSlave rely on the null
        /// meaning "not a configured slave".
        /// </summary>
        internal static IConnector FindPBDeviceChildConnector(IDeviceManagerInfo deviceInfo)
        {
            IEnumerable<IConnector> children = deviceInfo.FindConnectors(ModuleTypeID.Device, ConnectorRole.Child);
            foreach (IConnector child in children)
            {
                if (CheckChildConnectorUsed(child))
                    return child;
            }
            return null;
        }

        /// <summary>
        /// A connector counts as used only if some ISlotAdapter has at least one module and a
        /// non-empty first module GUID. Other adapter kinds are ignored.
        /// </summary>
        internal static bool CheckChildConnectorUsed(IConnector con)
        {
            foreach (IAdapter ada in con.Adapters)
            {
                if (ada is ISlotAdapter)
                {
                    if (ada.Modules.Length > 0 && ada.Modules[0] != Guid.Empty)
                        return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Connector type ids passed to FindConnectors: Device for the slave's own connectors, Module
    /// for the connectors of plugged modules.
    /// </summary>
    static class ModuleTypeID
    {
        internal static readonly int Device = 34;
        internal static readonly int Module = 37;
    }

    /// <summary>
    /// Service locator. The first access to any property creates the single DependencyBag through
    /// Lazy, and each property then returns its provider's shared instance.
    /// </summary>
    static class APEnvironment
    {
        static Lazy<DependencyBag> s_bag = new Lazy<DependencyBag>(() => new DependencyBag());
		
        public static IMessageServiceWithKeys MessageService { get { return s_bag.Value.MessageServiceProvider.Value; } }
        public static IOnlineManager5 OnlineMgr { get { return s_bag.Value.OnlineMgrProvider.Value; } }
        public static IDeviceManager DeviceMgr { get { return s_bag.Value.DeviceMgrProvider.Value; } }
        public static IObjectManager ObjectMgr { get { return s_bag.Value.ObjectMgrProvider.Value; } }
        public static IEngine Engine { get { return s_bag.Value.EngineProvider.Value; } }
        public static ILanguageModelManager LanguageModelMgr { get { return s_bag.Value.LanguageModelMgrProvider.Value; } }
    }

    /// <summary>
    /// The constructor asks the component model to fill every property marked InjectSingleInstance.
    /// The private setters mean only that injection assigns them.
    /// </summary>
    class DependencyBag : IDependencyInjectable
    {
        public DependencyBag()
        {
            // inject the dependencies into this object
            ComponentModel.Singleton.InjectDependencies(this, GetType());
        }

        /// <summary>
        /// Required by IDependencyInjectable; no work is needed after injection.
        /// </summary>
        public void InjectionComplete() { }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IOnlineManager5> OnlineMgrProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IDeviceManager> DeviceMgrProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IObjectManager> ObjectMgrProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IEngine> EngineProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<ILanguageModelManager> LanguageModelMgrProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IMessageServiceWithKeys> MessageServiceProvider { get; private set; }
    }

	[TypeGuid("{117EB207-F625-4F57-9347-26A75B31C76E}")]
    [SystemInterface("_3S.ElreVia.DeviceEditorProfibusSlave.IDPDeviceConfigController")]
	class DPDeviceConfigController: IDPDeviceConfigController, ILanguageModelProvider, ISystemInstanceRequiresInitialization
	{
		/// <summary>
		/// Tracks the devices accepted by CheckIsDevice. OnCompile iterates its DeviceGuids.
		/// </summary>
		private IDeviceManagerBuffer pbDeviceGuids;
        private ConfigManager configManager;
    	/// <summary>
    	/// applicationGuid and compileErrors hold the result of the last OnCompile.
    	/// GetLanguageModel reads both, so they must be set before a model is requested.
    	/// </summary>
    	private Guid applicationGuid = Guid.Empty;
		  
	  private List<CompileError> compileErrors = new List<CompileError>();
	  
		/// <summary>
		/// Until this runs, pbDeviceGuids and configManager are null and no event handler is
		/// attached, so OnCompile and OnObjectCreated never fire.
		/// </summary>
		public void OnAllSystemInstancesAvailable()
		{
			// create DeviceManagerBuffer and handle property change events
			this.pbDeviceGuids = APEnvironment.DeviceMgr.CreateDeviceBuffer(delegate(IDeviceManagerInfo deviceInfo)
			{
				return CheckIsDevice(deviceInfo);
			});
			configManager = new ConfigManager();
	
			APEnvironment.ObjectMgr.ObjectAdded += new ObjectEventHandler(OnObjectCreated);

      APEnvironment.LanguageModelMgr.BeforeCompile += new CompileEventHandler(OnCompile);

		}


        // expose the GUIDs of all intialized profibus nodes
        public IDeviceManagerBuffer PBDeviceGuids
        {
            get { return pbDeviceGuids; }
        }



        /// <summary>
        /// Passing null as the role matches Device-type connectors of any role, so both parent and
        /// child connectors qualify a device.
        /// </summary>
        private bool CheckIsDevice(IDeviceManagerInfo deviceInfo)
        {
            // only consider objects which overlap the device interface
            return (deviceInfo.FindConnectors(ModuleTypeID.Device, null).Count > 0);
        }

        // expose the device manager
        internal ConfigManager ConfigManager
        {
            get { return configManager; }
        }



        // Method which we subscribe to an event which is triggered before the compile has started.
        private void OnCompile(object sender, CompileEventArgs e)
        {
            // Any exception is reported through the message service instead of propagating into
            // the compile.
            try
            {
                IProject project = APEnvironment.Engine.Projects.PrimaryProject;
                if (project == null) // sanity check
                    return;

                // store current application ID for later use
                applicationGuid = e.ApplicationGuid;
                // Devices are compared by their root object. For example, with the application
                // under root P, a device under P is checked while one under root Q is skipped.
                Guid plcGuid = ConfigManager.GetPLCGuid(project.Handle, e.ApplicationGuid);
                // clear errors of previous compile:
                compileErrors.Clear();
                
                foreach (Guid deviceGuid in PBDeviceGuids.DeviceGuids)
                {
					if (ConfigManager.GetPLCGuid(project.Handle, deviceGuid) == plcGuid)
						compileErrors.AddRange(CheckDeviceData(project.Handle, deviceGuid));
				}
				
				// only check if there are errors: because throwing a compile error on a empty .lm (i.e. a string with only spaces) is not possible
				if( compileErrors.Count > 0)
				  APEnvironment.LanguageModelMgr.PutLanguageModel(this, true);
				else
				  APEnvironment.LanguageModelMgr.RemoveLanguageModelOfObject(project.Handle,ErrorLanguageModel.ProfibusDeviceErrorGuid );

            }
            catch (Exception ex)
            {
                // The second argument is the key that identifies this message in the message
                // service.
                APEnvironment.MessageService.Error("Error validating config: " + ex.Message, "ErrorValidateConfig");
            }
        }





        // Checks for error in the device container
        private IEnumerable<CompileError> CheckDeviceData(int projectHandle, Guid deviceGuid)
        {
			// Loads the device with its modules so that the per-module bit sizes are available for
			// the totals.
			DPDeviceData data = new DPDeviceData();
			DPDevice device	= data.LoadDevice(projectHandle, deviceGuid, true);

			int totalInputBytes = 0, totalOutputBytes=0;
			// calculate total input/output size:
			foreach (ModuleConfig module in device.modules) {
				// Each module's bits are divided by 8 with integer division before summing, so a
				// module with 12 input bits adds 1 byte and one with 7 bits adds 0.
				totalInputBytes +=  module.inputBitSize / 8;
				totalOutputBytes +=  module.outputBitSize / 8;
			}

			
			
			
            // The usable limit is maxInputLen or maxOutputLen only when that value is between 1
            // and 243. Otherwise it is 244. For example, 0 gives 244, 300 gives 244 and 200 gives
            // 200.
            List<CompileError> ret = new List<CompileError>();
            
            // Check total data amount
            
            ushort usableInputBytes = (device.maxInputLen>0 && device.maxInputLen < 244)? device.maxInputLen: (ushort) 244;
            ushort usableOutputBytes = (device.maxOutputLen>0 && device.maxOutputLen < 244)? device.maxOutputLen : (ushort) 244;
            // With a limit of 200 and an input total of 210, one error is added whose message
            // contains 200. Equal values pass.
            if(totalInputBytes > usableInputBytes) 
            {
				ret.Add(new CompileError(deviceGuid, String.Format(Res.ErrorMaxInputs, usableInputBytes)));
			}
			
			if(totalOutputBytes > usableOutputBytes) 
			{
				ret.Add(new CompileError(deviceGuid, String.Format(Res.ErrorMaxOutputs, usableOutputBytes)));
			}

            return ret;
        }


		/// <summary>
		/// Builds the model from the state left by the most recent OnCompile.
		/// </summary>
		public String GetLanguageModel()
		{
			return ErrorLanguageModel.Create((applicationGuid), this.compileErrors);
		}

        // create the slaves IO configurations (in/out connectors) after the device is created
        private void OnObjectCreated(object sender, ObjectEventArgs e)
        {
            // GetDevice returns null for objects that are not devices, so only newly added devices
            // with a used slave child connector get their I/O sized here.
            IDeviceObject device = GetDevice(e);
            if (device != null) {
                IDeviceManagerInfo deviceInfo = APEnvironment.DeviceMgr.CreateInfo(device);
                IConnector dpChildCon = ConfigManager.FindPBDeviceChildConnector(deviceInfo);
                if (dpChildCon != null) {
                    // Modules are not needed here; the device is loaded only to read its
                    // isModularStation flag.
                    bool isModularStation = new DPDeviceData().LoadDevice(deviceInfo, false).isModularStation;
                    if (!isModularStation) // otherwise we will load the modular stations from saved config file
                        UpdateSlave(e.ProjectHandle, e.ObjectGuid);
                }
            }                
        }



        /// <summary>
        /// Loads the slave settings from the child connector and resizes the I/O assembly from the
        /// loaded input and output lengths. The object is marked modified only when a connector was
        /// found.
        /// </summary>
        internal bool UpdateSlave(int nProjectHandle, Guid guidDevice)
        {
			IMetaObject obj = null;
			bool bModified = false;
            try
            {
                obj = APEnvironment.ObjectMgr.GetObjectToModify(nProjectHandle, guidDevice);
                if (obj != null && obj.IsToModify)
                {
                    IDeviceObject device = obj.Object as IDeviceObject;
                    IConnector dpChildCon = ConfigManager.FindPBDeviceChildConnector(APEnvironment.DeviceMgr.CreateInfo(device));
                    DPSlaveDeviceConfig slaveConfig = new DPSlaveDeviceConfig();
                    if (dpChildCon != null) {
                        slaveConfig.LoadData(dpChildCon);
                        slaveConfig.AdjustIOAssemblySize(dpChildCon);
                        bModified = true;
                    }                
                }
            }
            finally
            {
                // The finally block returns the object taken for modification even if loading
                // throws, committing it with bModified still false in that case.
                if (obj != null && obj.IsToModify)
                    APEnvironment.ObjectMgr.SetObject(obj, bModified, null);
            }
            return false;
        }



        // Gets the device object behind a device guid.
        public static IDeviceObject GetDevice(ObjectEventArgs e)
        {
            // The stub's type is checked before the object is read, so non-device objects are
            // never loaded. The loaded object is then checked again against IDeviceObject.
            IMetaObjectStub stub = APEnvironment.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
            if (typeof(IDeviceObject).IsAssignableFrom(stub.ObjectType))
            {
                IMetaObject obj = APEnvironment.ObjectMgr.GetObjectToRead(e.ProjectHandle, e.ObjectGuid);
                if ((obj != null) && typeof(IDeviceObject).IsAssignableFrom(obj.Object.GetType()))
                    return obj.Object as IDeviceObject;
            }
            return null;
        }
	}
}
