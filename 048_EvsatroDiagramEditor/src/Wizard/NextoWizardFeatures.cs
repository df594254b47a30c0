namespace Evsatro.DiagramEditor.Wizard
{
	using System.Collections.Generic;
	using System.Linq;
	using _3S.ElreVia.Core.Components;
	using _3S.ElreVia.Core.Device;
	using _3S.ElreVia.DeviceObject;
	using _3S.ElreVia.ImplementationObject;
	using CodeBase.Customization;
	using CodeBase.Guids;
	using Evsatro.Devices.Wizard;
	using Forms.BaseForms.Wizard;
	using Evsatro.Forms.Wizard;
	using Evsatro.Devices.DeviceData.DevicesBase;
	using Evsatro.Devices.ShapeControllers.DevicesBase;
	using Evsatro.Devices;

	using CoDeSysDeviceHelper = Evsatro.Devices.CoDeSysDeviceHelper;
	using DeviceBuilder = Evsatro.Devices.DeviceBuilder;
	using Specials.ModbusTcpHeads;

	/// <summary>
	/// Class NextoWizardFeatures
	/// </summary>
	[TypeGuid("4f048812-1adb-4451-94c3-c2b5c5c7cf20")]
	public class NextoWizardFeatures : IWizardFeatures
	{
		/// <summary>
		/// Default profile
		/// Do not modify. This profile is configured to be used for Modbus TCP Heads
		/// </summary>
		const string Profile = "MachineProfile";

		/// <summary>
		/// Gets a value indicating whether [is open program].
		/// </summary>
		/// <param name="options">The options.</param>
		/// <returns><c>true</c> if [is open program] [the specified wizard options]; otherwise, <c>false</c>.</returns>
		public bool IsOpenProgram(WizardOptions options)
		{
			return options.IsSelectedTargetPlc;
		}

		/// <summary>
		/// Determines whether [has bus expansion support] [the specified plc identification].
		/// </summary>
		/// <param name="plcIdentification">The PLC identification.</param>
		/// <returns><c>true</c> if [has bus expansion support] [the specified plc identification]; otherwise, <c>false</c>.</returns>
		public bool HasBusExpansionSupport(IDeviceIdentification plcIdentification)
		{
			int racksToPlc = this.GetMaximumRacksToPlc(plcIdentification);
			// Bus expansion needs more than one rack, so a single rack counts as no expansion.
			return racksToPlc > 1;
		}

		/// <summary>
		/// Gets the maximum racks to PLC.
		/// </summary>
		/// <param name="plcIdentification">The PLC identification.</param>
		/// <returns>System.Int32.</returns>
		public int GetMaximumRacksToPlc(IDeviceIdentification plcIdentification)
		{
			// A zero result means the CPU, its device data or its description could not be
			// resolved. It is reported the same way as a controller that allows no racks.
			IDeviceIdentification cpuIdentification = CoDeSysDeviceHelper.GetCpuIdentificationByPlc(plcIdentification, false);
            if (cpuIdentification == null)
            {
                return 0;
            }

			string id = cpuIdentification.Id;
			int type = cpuIdentification.Type;

			// Get the CPU device from Nexto configuration center
			DeviceBase cpuDevice = DeviceBuilder.FindDeviceById(id);
            if (cpuDevice == null)
            {
                return 0;
            }

			// Get the newest version of the device configuration file
			IDeviceDescription cpuDescription = CoDeSysDeviceHelper.GetNewestDeviceDescription(type, id);

			// Report if there are issues loading the device configuration or if it doesn't exist
			ICpuDevice cpuData = (ICpuDevice)System.Activator.CreateInstance(cpuDevice.DeviceDataType);
			if (cpuDescription == null || cpuData == null)
			{
				return 0;
			}

			// Select the connector definition in the machine configuration file for the specified type
			var connAndParam =
				from connector in cpuDescription.Connectors.Cast<IConnector>()
				where connector.ModuleType == cpuData.CPUConnectorModuleType
				&& connector.ConnectorRole == ConnectorRole.Parent
				select new { connector, param = connector.HostParameterSet.GetParameter(2147483762L) };

			// Select the count parameter value from the maximum number of extensions which can be added at the CPU
			string usedDeviceCounts =
				(from item in connAndParam
				 select item.param?.Value).FirstOrDefault();

            // A missing or non-numeric parameter value leaves the count at zero, which callers
            // read as no rack support.
            int.TryParse(usedDeviceCounts, out int racksInMachineCfg);

			// The Lite licence edition caps the result at one rack, so HasBusExpansionSupport
			// always reports false there. A value of zero from the file stays zero.
			if (Key.SoftwareInformation.Instance.License.ProductCode.OperationMode == "Lite")
            {
				return System.Math.Min(1,racksInMachineCfg);  // On Nexto Lite = No bus expansion
			}

			return racksInMachineCfg;
		}

		/// <summary>
		/// Return the selected profile before showing the main configuration wizard page.
		/// </summary>
		/// <param name="plcIdentification">Selected plc from 'General Wizard' page.</param>
		/// <returns>
		/// If not null then the respective profile will be automatically selected and the configuration wizard page will be skipped.
		/// </returns>
		public string ForceProfile(IDeviceIdentification plcIdentification)
		{
			// For Modbus TCP head targets this profile is chosen automatically, and the profile
			// selection page is skipped.
			if (Helper.IsModbusTcpHeadTarget(plcIdentification))
			{
				return Profile;
			}

			return null;
		}

		/// <summary>
		/// This method tells us if the wizard page, passed as parameter, should be visible at wizard.
		/// </summary>
		/// <param name="plcIdentification">Selected plc from 'General Wizard' page.</param>
		/// <param name="wizPage">Wizard page to be evaluated.</param>
		/// <returns>
		/// <c>true</c> if [hide wizard page] [the specified plc identification]; otherwise, <c>false</c>.
		/// </returns>
		public bool HideWizardPage(IDeviceIdentification plcIdentification, IWizardPage wizPage)
		{
			// Only the two remote head ids listed here change the wizard. For them every page
			// except the new project and I/O configuration pages is hidden.
			var isModbusTcpHead = plcIdentification.Id == "160E A100" || plcIdentification.Id == "160E A101";
			if (!isModbusTcpHead)
			{
				return false;
			}

			return !(wizPage is NewProjectControl || wizPage is IOConfigurationControl);
		}

		/// <summary>
		/// Overload programs.
		/// </summary>
		/// <param name="plcIdentification">The PLC identification.</param>
		/// <param name="programs">The programs.</param>
		/// <returns>Dictionary&lt;IWizardObject, IImplementationObjectFactory&gt;.</returns>
		public Dictionary<IWizardObject, IImplementationObjectFactory> OverloadPrograms(IDeviceIdentification plcIdentification, Dictionary<IWizardObject, IImplementationObjectFactory> programs)
		{
			var isModbusTcpHead = plcIdentification.Id == "160E A100" || plcIdentification.Id == "160E A101";
			if (!isModbusTcpHead)
			{
				return programs;
			}

			var componentManager = ComponentManager.Singleton;
			IImplementationObjectFactory implementationFactoryInST = componentManager.CreateInstance<IImplementationObjectFactory>(ObjectGuids.STImplementationObjectFactoryGuid);

			// Filter to create only some specific POUs
			return Oem.GetCommonObjects(Profile)
				.Where(obj => !(obj is Pou pou) || SelectPou(obj))
				.ToDictionary(wizardOject => wizardOject, wizardOject => implementationFactoryInST);
		}

		/// <summary>
		/// Returns true only for the three POU names the remote head project needs.
		/// </summary>
		private static bool SelectPou(IWizardObject wizardObject)
        {
			return wizardObject is Pou wizardObjectPOU && (wizardObjectPOU.ProgramName == "MainPrg" || wizardObjectPOU.ProgramName == "UserPrg" || wizardObjectPOU.ProgramName == "StartPrg");
		}
	}
}
