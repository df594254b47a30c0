/*
 * Keeps a new-project wizard's choices between sessions by saving each setting as a named value
 * under one sub-key of the user-settings option storage and reading it back. StoreWizardOptions
 * copies a WizardOptions into private static properties whose setters write to that key.
 * RestoreWizardOptions builds a fresh WizardOptions from the matching getters. A value that
 * HasValue does not report comes back as null or the type's default, so restoring before any store
 * gives empty settings. Devices are saved by name and looked up again by name, and the PLC and
 * power-supply ids are resolved again through CoDeSysDeviceHelper.
 */
using System;
using _3S.ElreVia.Core.Options;
using static Evsatro.DiagramEditor.AP;
using Evsatro.Devices;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using EvsatroRackDevices = Evsatro.Devices.ShapeControllers.DevicesBase.RackBase;
using Evsatro.Devices.Wizard;

namespace Evsatro.DiagramEditor.Wizard
{
	class StorageHelper
	{
		/// <summary>
		/// Each property below ties one setting to a fixed option name, and every get or set goes
		/// straight to NewProjectOptionKey with no local copy.
		/// </summary>
		private static string ProjectProfile
		{
			get { return RestoreRefType<string>(ProjectProfileOption); }
			set { StoreRefType(ProjectProfileOption, value); }
		}
		private static bool IsClusterRedundancy 
		{
			get { return RestoreValueType<bool>(RedundancyOption); }
			set { StoreValueType<bool>(RedundancyOption, value); }
		}
		private static bool IsToCreateDirectory
		{
			get { return RestoreValueType<bool>(CreateDirectory); }
			set { StoreValueType<bool>(CreateDirectory, value); }
		}
		private static bool IsConverter
		{
			get { return RestoreValueType<bool>(IsConverterOption); }
			set { StoreValueType<bool>(IsConverterOption, value); }
		}
		private static bool IsOpcRedundancy
		{
			get { return RestoreValueType<bool>(OpcOption); }
			set { StoreValueType<bool>(OpcOption, value); }
		}
		private static bool IsBusExpensionRedundancy
		{
			get { return RestoreValueType<bool>(BusExpensionOption); }
			set { StoreValueType<bool>(BusExpensionOption, value); }
		}
		private static bool IsRedundancyHalfClusterWithout
		{
			get { return RestoreValueType<bool>(ModeOption); }
			set { StoreValueType<bool>(ModeOption, value); }
		}
		private static string PlcId
		{
			get { return RestoreRefType<string>(PlcIdOption); }
			set { StoreRefType(PlcIdOption, value); }
		}
		private static string PowerSupplyId
		{
			get { return RestoreRefType<string>(PowerSupplyIdOption); }
			set { StoreRefType(PowerSupplyIdOption, value); }
		}
		/// <summary>
		/// The rack is saved as its Name and found again with DeviceBuilder.GetDeviceByName. The as
		/// cast gives null if the device found is not a RackBase.
		/// </summary>
		private static EvsatroRackDevices RackDeviceBase
		{
			get { return RestoreDeviceBase(RackIdOption) as EvsatroRackDevices; }
			set { StoreDeviceBase(RackIdOption, value); }
		}
		private static Guid DefaultLanguageForAllPous
		{
			get { return RestoreValueType<Guid>(DefaultLanguageForAllPousOption); }
			set { StoreValueType(DefaultLanguageForAllPousOption, value); }
		}
		private static string CommunicationProtocol
		{
			get { return RestoreRefType<string>(CommunicationProtocolOption); }
			set { StoreRefType(CommunicationProtocolOption, value); }
		}

		/// <summary>
		/// Stored values are keyed by these strings, so renaming one leaves values saved under the
		/// old name unread.
		/// </summary>
		private const string PlcIdOption = "PlcId";
		private const string PowerSupplyIdOption = "PsuId";
		private const string RackIdOption = "RackId";
		private const string ProjectProfileOption = "ProjectProfile";
		private const string RedundancyOption = "Redundancy";
		private const string CreateDirectory = "CreateDirectory";
		private const string IsConverterOption = "Converter";
		private const string OpcOption = "OPC";
		private const string BusExpensionOption = "BusExpension";
		private const string ModeOption = "Mode";
		private const string NewModulesOption = "NewModules";
		private const string DefaultLanguageForAllPousOption = "ImplementationObjectFactory";
		private const string CommunicationProtocolOption = "CommunicationProtocol";
		
		/// <summary>
		/// Holds an IOptionKey via which new project option values are stored and accessed.
		/// </summary>
		private static IOptionKey _newProjectOptionKey;

		/// <summary>
		/// Name of the option sub-key used to store 'new project' options.
		/// </summary>
		private const string NewProjectOptionSubKeyName = "{209643AD-1E92-40B9-90AA-427F5D2C3F72}";


		/// <summary>
		/// The sub-key is created on first access and kept in the static field, so later calls
		/// reuse the same key object.
		/// </summary>
		private static IOptionKey NewProjectOptionKey
		{
			get
			{
				if (_newProjectOptionKey == null)
				{
					_newProjectOptionKey = Deps.OptionStorage
						.GetRootKey(OptionRoot.UserSettings)
						.CreateSubKey(NewProjectOptionSubKeyName);
				}
				return _newProjectOptionKey;
			}
		}

		public static void StoreWizardOptions(WizardOptions options)
		{
			ProjectProfile = options.ProjectProfile;
			DefaultLanguageForAllPous = options.DefaultLanguageForAllPous;
			// PlcIdentification is dereferenced directly, so it must be set before storing, unlike
			// the power supply whose id may be null.
			PlcId = options.PlcIdentification.Id;
			PowerSupplyId = options.PowerSupplyIdentification?.Id;
			RackDeviceBase = options.RackDeviceBase;
			IsClusterRedundancy = options.IsClusterRedundancyEnable;
			IsToCreateDirectory = options.IsToCreateDirectory;
			IsRedundancyHalfClusterWithout = options.IsRedundancyHalfClusterWithoutPanel;
			IsOpcRedundancy = options.IsOpcRedundancyEnable;
			IsBusExpensionRedundancy = options.IsBusExpensionRedundancyEnable;
			IsConverter = options.IsConverter;
			CommunicationProtocol = options.CommunicationProtocol;
		}

		/// <summary>
		/// Every field is read back through the getters, so unset options arrive as null, false or
		/// Guid.Empty.
		/// </summary>
		public static WizardOptions RestoreWizardOptions(bool isConverter = false)
		{
			return new WizardOptions()
			{
				ProjectProfile = ProjectProfile,
				DefaultLanguageForAllPous = DefaultLanguageForAllPous,
				PlcIdentification = CoDeSysDeviceHelper.GetNewestTargetIdentification(PlcId),
				PowerSupplyIdentification = CoDeSysDeviceHelper.GetNewestDeviceIdentification(40065, PowerSupplyId),
				RackDeviceBase = RackDeviceBase,
				IsClusterRedundancyEnable = IsClusterRedundancy,
				IsToCreateDirectory = IsToCreateDirectory,
				IsRedundancyHalfClusterWithoutPanel = IsRedundancyHalfClusterWithout,
				IsOpcRedundancyEnable = IsOpcRedundancy,
				IsBusExpensionRedundancyEnable = IsBusExpensionRedundancy,
				IsConverter = isConverter,
				CommunicationProtocol = CommunicationProtocol,

			};
		}

		private static T RestoreRefType<T>(string option) 
			where T : class
		{
			// Without a value for this name and type the method returns null instead of reading
			// the indexer.
			if (NewProjectOptionKey.HasValue(option, typeof(T)))
			{
				return NewProjectOptionKey[option] as T;
			}
			return null;
		}
		private static void StoreRefType<T> (string option, T value) where T : class
		{
			// Assigning null writes null under the option name.
			NewProjectOptionKey[option] = value; ;
		}
		private static T RestoreValueType<T>(string option)
			where T : struct
		{
			// The unboxing cast relies on HasValue having reported a value of type T. Otherwise
			// default(T) is returned, e.g. false for bool.
			if (NewProjectOptionKey.HasValue(option, typeof(T)))
			{
				return (T)NewProjectOptionKey[option];
			}
			return default(T);
		}
		private static void StoreValueType<T>(string option, T value) 
			where T : struct
		{
			NewProjectOptionKey[option] = value;
		}
		private static DeviceBase RestoreDeviceBase(string deviceIdOption)
		{
			// The device name is read like any other string option, so an absent name yields null
			// and no lookup is made.
			var deviceId = RestoreRefType<string>(deviceIdOption);
			if (deviceId != null)
			{
				return DeviceBuilder.GetDeviceByName(deviceId);
			}
			return null;
		}
		private static void StoreDeviceBase(string deviceIdOption, DeviceBase value)
		{
			// A null device writes nothing, so a name saved earlier stays in storage and is
			// restored next time.
			if (value != null)
			{
				NewProjectOptionKey[deviceIdOption] = value.Name;
			}
		}
	}
}
