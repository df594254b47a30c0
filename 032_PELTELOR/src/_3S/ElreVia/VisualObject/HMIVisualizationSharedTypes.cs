/*
 * Defines the stored helper types and the creation logic for an HMI visualization object.
 * SerializableDeviceIdentification keeps a device identification's type, id and version as plain
 * persisted fields and rebuilds an identification from them through the device repository on each
 * read. HMIViewSettings holds the client view flags, each persisted under its own key.
 * HMIVisualizationCommon decides where the object may be inserted: nowhere when the
 * compiler-version flag or the OEM setting turns it off, and otherwise only under a visual manager
 * object whose parent device is not of HMIDeviceType. The factory creates the object, and in
 * ObjectCreated it picks an HMI device, style, start visualization, package path and build and
 * communication defaults, then writes the object back.
 */
using System;
using System.ComponentModel;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Device;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Xml;
using PELTELOR.ElreVia.Core.Plc;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.OnlineCommands;
using PELTELOR.ElreVia.VersionCompatibilityManager;
using PELTELOR.ElreVia.VisualPaintCommands;

namespace PELTELOR.ElreVia.VisualObject
{
	#region Serializable Types
	[TypeGuid("{26D34CE9-EBE3-4e0c-A2D3-502A216F9F86}")]
	[StorageVersion("3.4.3.0")]
	public class SerializableDeviceIdentification : GenericObject2
	{
		/// <summary>
		/// Leaves all three fields at their defaults, so DeviceIdentification then passes type 0
		/// and null id and version to the repository.
		/// </summary>
		public SerializableDeviceIdentification()
		{ }
		/// <summary>
		/// Copies the three values into fields so they are stored with this object; a null argument
		/// throws ArgumentNullException.
		/// </summary>
		public SerializableDeviceIdentification(IDeviceIdentification ident)
		{
			if (ident == null)
			{
				throw new ArgumentNullException("ident");
			}
			_id = ident.Id;
			_type = ident.Type;
			_version = ident.Version;
		}

		/// <summary>
		/// Builds a new identification on every read; note the repository takes type, id, version,
		/// which is not the field order.
		/// </summary>
		public IDeviceIdentification DeviceIdentification
		{
			get
			{
				return APEnvironment.DeviceRepository.CreateDeviceIdentification(_type, _id, _version);
			}
		}

		/// <summary>
		/// The int type uses Reference duplication because it is a value; the two strings use
		/// DeepCopy.
		/// </summary>
		[DefaultSerialization("Type"), DefaultDuplication(DuplicationMethod.Reference), StorageVersion("3.4.3.0")]  // 3.4.3.0: initial release
		private int _type;

		[DefaultSerialization("Id"), DefaultDuplication(DuplicationMethod.DeepCopy), StorageVersion("3.4.3.0")]  // 3.4.3.0: initial release
		private string _id;

		[DefaultSerialization("Version"), DefaultDuplication(DuplicationMethod.DeepCopy), StorageVersion("3.4.3.0")]  // 3.4.3.0: initial release
		private string _version;
	}

	[TypeGuid("{2023D78F-DEA7-47bd-A77D-C8B9ADB5130D}")]
	[StorageVersion("3.4.3.0")]
	public class HMIViewSettings : GenericObject2, ICommonVisualizationClientViewSettings4
	{
		public HMIViewSettings()
		{ }

		public bool AntiAliasing 
		{
			get { return _bAntiAliasing; } 
			set { _bAntiAliasing = value; }
		}

		public string StartVisu
		{
			get { return _stStartVisu; }
			set { _stStartVisu = value; }
		}

		public bool BestFit
		{
			get { return _bBestFit; }
			set { _bBestFit = value; }
		}

        /// <summary>
        /// Backed by a field added at a later storage version than the other three settings.
        /// </summary>
        public bool ScaleTypeIsotropic
        {
            get { return _bScaleTypeIsotropic; }
            set { _bScaleTypeIsotropic = value; }
        }

		[DefaultSerialization("Antialiasing"), DefaultDuplication(DuplicationMethod.Reference), StorageVersion("3.4.3.0")]  // 3.4.3.0: initial release
		private bool _bAntiAliasing;

		[DefaultSerialization("StartVisu"), DefaultDuplication(DuplicationMethod.Reference), StorageVersion("3.4.3.0")]  // 3.4.3.0: initial release
		private string _stStartVisu = string.Empty;

		/// <summary>
		/// New settings start with BestFit on and an empty, non-null start visualization name.
		/// </summary>
		[DefaultSerialization("BestFit"), DefaultDuplication(DuplicationMethod.Reference), StorageVersion("3.4.3.0")]  // 3.4.3.0: initial release
		private bool _bBestFit = true;

        /// <summary>
        /// StorageDefaultValue(false) supplies a value when this key is absent from stored data.
        /// </summary>
        [DefaultSerialization("ScaleTypeIsotropic"), DefaultDuplication(DuplicationMethod.Reference), StorageVersion("3.5.6.0")] //3.5.6.0: initial release
        [StorageDefaultValue(false)]
        private bool _bScaleTypeIsotropic = false;
	}
	#endregion

	internal static class HMIVisualizationCommon
	{
		/// <summary>
		/// Ignores the type and accepts every child.
		/// </summary>
		public static bool AcceptsChildObject(Type childObjectType)
		{
			return true; // to support task configuration and device object as children!
		}

		/// <summary>
		/// The compiler-version flag is tested first and refuses outright. HasValue guards
		/// GetBoolValue so a missing OEM key does not disable the object. Only then is the parent
		/// itself checked.
		/// </summary>
		public static bool AcceptsParentObject(IObject parentObject)
		{
            if(CodeGeneration.CompilerVersions.GE_V35_10)
            {
                return false;
            }
            IOEMCustomization oem = APEnvironment.Engine.OEMCustomization;
            if (oem.HasValue("Visualization", "DeactivateHMIVisualization"))
            {
                if (oem.GetBoolValue("Visualization", "DeactivateHMIVisualization"))
                {
                    return false;
                }
            }
			return (parentObject != null && parentObject is IVisualManagerObject && !IsParentOfHMIDeviceType(parentObject));
		}

		/// <summary>
		/// Resolves the device above the parent from its project handle and object guid. The
		/// asserts fire only in debug builds, so callers test parent for null first, as both
		/// callers here do.
		/// </summary>
		private static bool IsParentOfHMIDeviceType(IObject parent)
		{
			System.Diagnostics.Debug.Assert(parent != null, "parent != null");
			System.Diagnostics.Debug.Assert(parent.MetaObject != null, "parent.MetaObject != null");
			IDeviceObject dev = Utilities.GetParentDeviceObject(parent.MetaObject.ProjectHandle, parent.MetaObject.ObjectGuid);
			// True only when a device exists above the parent and its identification type equals
			// HMIDeviceType; no device yields false.
			if (dev != null && dev.DeviceIdentification.Type == HMIDeviceType)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Repeats the parent test of AcceptsParentObject without the compiler or OEM checks,
		/// returning 0 when valid and -1 otherwise; childObjects is not read.
		/// </summary>
		public static int CheckRelationships(IObject parentObject, IObject[] childObjects)
		{
			if (parentObject != null && parentObject is IVisualManagerObject && !IsParentOfHMIDeviceType(parentObject))
				return 0;
			else
				return -1;
		}

		/// <summary>
		/// Compared with DeviceIdentification.Type here and in ObjectCreated when choosing the HMI
		/// device.
		/// </summary>
		public const int HMIDeviceType = (4096 + 5);
	}

	[TypeGuid("{BFE4B2D9-1BA4-4cca-818A-F2A2CF80D065}")]
	public class HMIVisualizationObjectFactory : IObjectFactory
	{
		#region IObjectFactory Members
		public Guid Namespace
		{
			get { return Guids.HMIVisuNamespace; }
		}

		public string Name
		{
			get { return Strings.HMIObjectName; }
		}

		public string Description
		{
			get { return Strings.HMIObjectDescription; }
		}
		
		public System.Drawing.Icon SmallIcon
		{
			get { return APEnvironment.Engine.ResourceManager.GetIcon(this.GetType(), "_3S.ElreVia.VisualObject.Resources.HMIVisualizationSmall.ico"); }
		}

		public System.Drawing.Icon LargeIcon
		{
			// Reuses the small icon.
			get { return SmallIcon; }
		}

		public System.Windows.Forms.Control WizardPage
		{
			get { return _wizard; }
		}

		public System.Windows.Forms.Control ObjectNameControl
		{
			get { return _wizard.ObjectNameControl; }
		}

		public string ObjectBaseName
		{
			get { return "HMI"; }
		}

		public IObject Create()
		{
			return new HMIVisualizationObject();
		}

		/// <summary>
		/// The batch arguments are ignored.
		/// </summary>
		public IObject Create(string[] stBatchArguments)
		{
			return Create();
		}

		/// <summary>
		/// One wizard page per factory instance; WizardPage and ObjectNameControl both return it.
		/// </summary>
		private HMIVisualizationWizardPage _wizard = new HMIVisualizationWizardPage();

		/// <summary>
		/// Runs after insertion to fill in defaults on the new object.
		/// </summary>
		public void ObjectCreated(int nProjectHandle, Guid guidObject)
		{
			IMetaObject metaObj = null;
			try
			{
				// Any modification made here is written back in the finally block whenever this
				// call succeeded, even if a later step throws.
				metaObj = APEnvironment.ObjectMgr.GetObjectToModify(nProjectHandle, guidObject);

				// Get default device id from settings
				string stDefaultDeviceId = "0000 0001";
				int nHMIDeviceType = HMIVisualizationCommon.HMIDeviceType;
				// An OEM value replaces the built-in default id.
				if(APEnvironment.Engine.OEMCustomization.HasValue("Visualization", "HMIDefaultDeviceId"))
					stDefaultDeviceId = APEnvironment.Engine.OEMCustomization.GetStringValue("Visualization", "HMIDefaultDeviceId");

				IDeviceCollection installedDevices = APEnvironment.DeviceRepository.GetAllDevices();
				IDeviceIdentification ident = null;
				IDeviceIdentification identFirstFound = null;
				foreach (IDeviceDescription desc in installedDevices)
				{
					if (desc.DeviceIdentification.Type == nHMIDeviceType)
					{
						if(identFirstFound == null)
							identFirstFound = desc.DeviceIdentification;
						if (desc.DeviceIdentification.Id == stDefaultDeviceId)
						{
							if (ident == null)
								ident = desc.DeviceIdentification;
							else
							{
								// A version string that Version cannot parse throws; the catch
								// keeps the device already chosen.
								try
								{
									// Take the newer one
									Version version = new Version(desc.DeviceIdentification.Version);
									Version vIdent = new Version(ident.Version);
									if(version > vIdent)
										ident = desc.DeviceIdentification;
								}
								catch{}
							}
						}
					}
				}

				HMIVisualizationObject hmiVisualizationObject = (HMIVisualizationObject)metaObj.Object;
				// With no id match the first HMI device is used; with no HMI device at all the
				// identification stays null.
				if (ident != null)
				{
					hmiVisualizationObject.HMIDeviceIdentification = ident;
				}
				else
				{
					hmiVisualizationObject.HMIDeviceIdentification = identFirstFound;
				}
				VisualizationTargetsettings targetSettings = null;
				// Target settings stay null when no device was found, and the default style is
				// then computed from null.
				if(hmiVisualizationObject.HMIDeviceIdentification != null)
					targetSettings = new VisualizationTargetsettings(hmiVisualizationObject.HMIDeviceIdentification);
				hmiVisualizationObject.VisualizationStyle = PELTELOR.ElreVia.VisualObject.Utilities.GetStyleDefaultValue(targetSettings);
				// Set StartVisu to first visu in Visu-Manager
				string stStartVisu = Utilities.GetStartVisualization(APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, metaObj.ParentObjectGuid));
				((HMIViewSettings)hmiVisualizationObject.CommonViewSettings).StartVisu = stStartVisu;

				// Build package name from project name
				string sProjectName = APEnvironment.Engine.Projects.GetProjectByHandle(nProjectHandle).Path;
				// Example: a project at "C:\Work\Plant.project" gives "Plant", then
				// "Plant.hmipackage", placed in the user's desktop folder.
				sProjectName = System.IO.Path.GetFileNameWithoutExtension(sProjectName);
				sProjectName = System.IO.Path.ChangeExtension(sProjectName, "hmipackage");
                hmiVisualizationObject.BuildType.HMIPackagePath = System.IO.Path.Combine(
                    System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop), sProjectName);
                // New objects start as an HMI package built at runtime with direct PLC
                // communication using the PLC login.
                hmiVisualizationObject.BuildType.BuildType = HMIBuildType.HMIPackage;
				hmiVisualizationObject.BuildTime = HMIBuildTime.Runtime;
				hmiVisualizationObject.HMI2PlcCommunicationSettings.CommunicationType = HMISourceCommunicationType.Direct;
				hmiVisualizationObject.HMI2PlcCommunicationSettings.LoginSettings.LoginType = HMISourceCommunicationLoginType.UsePlcLogin;
			}
			finally
			{
				if(metaObj != null)
					APEnvironment.ObjectMgr.SetObject(metaObj, true, null);
			}
		}

		public bool AcceptsParentObject(IObject parentObject)
		{
            return HMIVisualizationCommon.AcceptsParentObject(parentObject);
		}

		public Type ObjectType
		{
			get { return typeof(HMIVisualizationObject); }
		}

		public Type[] EmbeddedObjectTypes
		{
			// The factory declares no embedded object types.
			get { return null; }
		}

		#endregion
	}
	
	/// <summary>
	/// Adds nothing to its base page.
	/// </summary>
	public class HMIVisualizationWizardPage : VisualizationClientWizardPageBase
	{
		public HMIVisualizationWizardPage()
			: base() { }
	}
}
