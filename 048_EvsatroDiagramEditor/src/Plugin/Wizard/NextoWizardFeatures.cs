/*
 * Supplies per-PLC choices to a project wizard. Two specific device ids get fixed behaviour: they
 * force the machine profile, hide every wizard page except new-project and I/O configuration, and
 * replace the wizard's programs with that profile's common objects, all in Structured Text. All
 * other ids keep the wizard's own programs and pages. The rack limit comes from a parameter on the
 * CPU's newest device description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeBase;
using CodeBase.Customization;
using CodeBase.Guids;
using Evsatro.Devices;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Forms.BaseForms.Wizard;
using Evsatro.Forms.Wizard;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Object;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.ImplementationObject;

namespace Evsatro.DiagramEditor.Plugin.Wizard
{
	[TypeGuid("4f048812-1adb-4451-94c3-c2b5c5c7cf20")]
	public class NextoWizardFeatures : IWizardFeatures
	{
		/// <summary>
		/// Profile name returned by ForceProfile and used to fetch the common objects in
		/// OverloadPrograms.
		/// </summary>
		private const string Profile = "MachineProfile";

		public bool IsOpenProgram(IDeviceIdentification plcIdentification)
		{
			return plcIdentification.Id != "160E A100" && plcIdentification.Id != "160E A101";
		}

		public bool HasBusExpansionSupport(IDeviceIdentification plcIdentification)
		{
			// A zero result from an unknown CPU or an unparsable parameter also yields false here.
			return GetMaximumRacksToPlc(plcIdentification) > 1;
		}

		public int GetMaximumRacksToPlc(IDeviceIdentification plcIdentification)
		{
			string cpuId = CoDeSysDeviceHelper.GetCpuIdByTargetId(plcIdentification.Id);
			if(cpuId == null)
			{
				return 0;
			}

			IDeviceDescription cpuDeviceDescription = CoDeSysDeviceHelper.GetNewestDeviceDescription(40065, cpuId);
			DeviceBase cpuDeviceBase = DeviceBuilder.FindDeviceById(cpuId);

			// Instance made only to learn which connector module type marks the CPU's parent
			// connector.
			ICpuDevice cpuData = (ICpuDevice)Activator.CreateInstance(cpuDeviceBase.DeviceDataType);

			// Parses the parameter of the first matching parent connector; no connector, a null
			// value or non-numeric text leaves maximumRacks at 0.
			int.TryParse(cpuDeviceDescription.Connectors
				.Cast<IConnector>()
				.Where(connector => connector.ModuleType == cpuData.CPUConnectorModuleType && connector.ConnectorRole == ConnectorRole.Parent)
				.Select(connector => new {connector, param = connector.HostParameterSet.GetParameter(2147483762L)})
				.Select(a => ((IDataElement) a.param)?.Value)
				.FirstOrDefault(), out int maximumRacks);

			// Lite licences cap the count at one, so 4 becomes 1 while 0 stays 0.
			if(Key.SoftwareInformation.Instance.License.ProductCode.OperationMode == "Lite")
			{
				return Math.Min(1, maximumRacks);
			}

			return maximumRacks;
		}

		public string ForceProfile(IDeviceIdentification plcIdentification)
		{
			return plcIdentification.Id == "160E A100" || plcIdentification.Id == "160E A101" ? Profile : null;
		}

		public bool HideWizardPage(IDeviceIdentification plcIdentification, IWizardPage wizPage)
		{
			return plcIdentification.Id == "160E A100" || plcIdentification.Id == "160E A101"
				? !(wizPage is NewProjectControl || wizPage is IOConfigurationControl) : false;
		}

		public Dictionary<IWizardObject, IImplementationObjectFactory> OverloadPrograms(IDeviceIdentification plcIdentification, Dictionary<IWizardObject, IImplementationObjectFactory> programs)
		{
			if(plcIdentification.Id == "160E A100" || plcIdentification.Id == "160E A101")
			{
				IImplementationObjectFactory implementationFactoryInST = ComponentManager.Singleton.CreateInstance<IImplementationObjectFactory>(ObjectGuids.STImplementationObjectFactoryGuid);
				return Oem.GetCommonObjects(Profile)
					.Where(obj => !(obj is Pou) || SelectPou(obj))
					.ToDictionary(wizardOject => wizardOject, wizardOject => implementationFactoryInST);
			}

			return programs;
		}

		private static bool SelectPou(IWizardObject wizardObject)
		{
			return wizardObject is Pou pou ? pou.ProgramName == "MainPrg" || pou.ProgramName == "UserPrg" || pou.ProgramName == "StartPrg" : false;
		}
	}
}
