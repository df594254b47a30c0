/*
 * Reports an error before compile when the license does not allow Ethernet expansion but the
 * project still holds NX5001 modules. The license check comes first and can stop the method early.
 * Only then are the modules counted under the NX5001 device id. The error is attached to the CPU
 * device and includes the license operation mode.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Messages;
using CdsObjectsHelper.Messages;
using CommunityToolkit.Diagnostics;
using NextoSet;
using NextoSystem.LanguageModel.Actions;
using Evsatro.DiagramEditor.Licensing;
using DevicesShapeControllers.DevicesBase;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.DiagramEditor.VickieDevices;

namespace Evsatro.DiagramEditor.Verifications.ProfibusExpansions
{
	internal class VerifyProfibusExpansionForLicense : IBeforeCompileNextoSystemAction
	{
		private readonly ILicenseFeatures licenseFeatures;

		private readonly IMessager messager;

		private readonly INextoModules<NextoNXTag> nxModules;

		private readonly INX5001 nx5001;

		public VerifyProfibusExpansionForLicense(INextoModules<NextoNXTag> nxModules, INX5001 nx5001, ILicenseFeatures licenseFeatures, IMessager messager)
		{
			Guard.IsNotNull<INextoModules<NextoNXTag>>(nxModules, "nxModules");
			Guard.IsNotNull<ILicenseFeatures>(licenseFeatures, "licenseFeatures");
			Guard.IsNotNull<IMessager>(messager, "messager");
			Guard.IsNotNull<INX5001>(nx5001, "nx5001");
			this.nxModules = nxModules;
			this.licenseFeatures = licenseFeatures;
			this.messager = messager;
			this.nx5001 = nx5001;
		}

		public void Execute()
		{
			// A license that allows Ethernet expansion permits these modules, so nothing else is
			// checked.
			if (licenseFeatures.IsEthernetExpansionAllowed())
			{
				return;
			}
			string deviceId = ((IDeviceBase)nx5001).DeviceId;
			// With no module of this device id in the project there is nothing to report.
			if (nxModules.CountModules(deviceId) == 0)
			{
				return;
			}
			_3S.ElreVia.Core.Objects.IMetaObjectStub cpuDeviceStub = nxModules.NextoFinder.GetCpuDeviceStub();
			// The message points at the CPU device stub, not at any one module, so a single error
			// is raised however many modules there are.
			messager.Add(CodeObject.ObjectRef.ToObjectRef(cpuDeviceStub), Severity.Error, Evsatro.DiagramEditor.StringsLocal.VerifyProfibusExpansionForLicense_ErrorMessage, licenseFeatures.OperationMode);
		}
	}
}
