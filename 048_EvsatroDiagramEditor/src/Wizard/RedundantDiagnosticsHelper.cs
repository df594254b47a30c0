/*
 * Writes initial redundant-diagnostic parameter values into a CPU device. The entry point opens
 * the device through the editor helper and picks a branch by device identification. The chosen
 * setter then changes the device object inside that edit. The NX3035R branch derives one value
 * from the Profibus network count, and the NX3030 branch copies one parameter and stores a sum. A
 * device matching neither identification is left unchanged.
 */
using System.Globalization;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using CodeObject;
using _3S.ElreVia.DeviceObject;
using CdsObjectsHelper.Editors;
using static Evsatro.DiagramEditor.AP;
using Evsatro.DiagramEditor.Wizard.IoConfiguration;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.DiagramEditor.Wizard;

public static class RedundantDiagnosticsHelper
{
	private const int NX3030CpuConnectorModuleType = 63030;
	public static void SetInitalRedundantDiagnosticAddresses(IMetaObjectStub cpuStub, int profibusNetworksCount)
	{
		Deps.EditorHelper.TryModifyAndSaveDevice(cpuStub, (IEditorDevice editor) =>
		{
			IDeviceObject deviceObject = editor.GetObject(true);
			// The NX3035R check comes first, so it takes precedence over the NX3030 check.
			if (Devicer.IsDevice(cpuStub, 40065, NX3035R.DeviceIdentificationId))
			{
				SetNX3035RParameters(deviceObject, profibusNetworksCount);
			}
			else if (Devicer.IsDevice(cpuStub, 40065, NX3030.DeviceIdentificationId))
			{
				SetNX3030Parameters(deviceObject);
			}
		});
	}

	internal static void SetNX3030Parameters(IDeviceObject cpuDevice)
	{
		IParameter8 parameter = ParameterHelper.GetParameter(2147483729L, cpuDevice, NX3030CpuConnectorModuleType);
		IParameter8 parameter2 = ParameterHelper.GetParameter(2147483730L, cpuDevice, NX3030CpuConnectorModuleType);
		IParameter8 parameter3 = ParameterHelper.GetParameter(2147483732L, cpuDevice, NX3030CpuConnectorModuleType);
		IParameter8 parameter4 = ParameterHelper.GetParameter(2231369745L, cpuDevice, 40065);
		// Values are parsed and written with the invariant culture, so the user's locale does not
		// change the digits; non-numeric text makes int.Parse throw.
		int baseValue = int.Parse(parameter4.Value, CultureInfo.InvariantCulture);
		int addedValue = int.Parse(parameter2.Value, CultureInfo.InvariantCulture);
		int sum = baseValue + addedValue;
		parameter.Value = parameter4.Value;
		// Example: a base value of "100" and an added value of "20" store "100" in the first
		// parameter and "120" in the third.
		parameter3.Value = sum.ToString(CultureInfo.InvariantCulture);
	}

	internal static void SetNX3035RParameters(IDeviceObject cpuDevice, int profibusNetworksCount)
	{
		IParameter parameter = ParameterHelper.GetParameter(9L, cpuDevice, 49168);
		// Example: two networks give 8192 + 2 * 16384 = 40960, and zero networks give 8192.
		parameter.Value = (8192 + profibusNetworksCount * 16384).ToString(CultureInfo.InvariantCulture);
	}
}
