/*
 * Registers device set definitions with the builder it is given, pairing each tag type with a
 * device identification id and either target CPU pairs or family ids. The NX tag is registered
 * twice: under the Vickie bus master with the Nexto family CPU pairs, and under the head master
 * with only the NX5110 pair.
 */
using _3S.ElreVia.Core.Components;
using NextoVickie;
using Evsatro.Devices.ShapeControllers;
using Evsatro.Devices.VickieDevices;
using NextoSet;
using System.Linq;
using Evsatro.Devices.ShapeControllers.Modules;
using static Evsatro.Devices.DeviceFamilies;

namespace Evsatro.DiagramEditor.VickieDevices
{
	[TypeGuid("{fa439123-03e9-40d7-a863-9e4fa5c9142e}")]
	internal class VickieSetDefinitionInitializer : IVickieSetDefinitionInitializer
	{
		public void Initialize(IVickieSetDefinitionBuilder builder)
		{
			var vickieSetId = VickieBusMaster.DeviceIdentificationId;
			var nextoSetId = NextoHeadMaster.DeviceIdentificationId;
			var nextoXpId = NextoXpMaster.DeviceIdentificationId;

			var nx5110 = new NX5110();
			var nxpTargetCpuInfo = new[] { nx5110.ToTargetCpuPair() };
			// Takes every Nexto family pair except the one whose target device id equals "160E
			// A110"; ToArray evaluates the filter once.
			var nonNXPTargetCpuInfo = VickieDeviceHelper.GetTargetCpuPairsByFamily(
				NextoFamilyId)
				.Where(x => x.TargetDeviceId != "160E A110").ToArray();

			VickieDeviceHelper.AddNextoSetDefinition<NextoNXTag>(builder, vickieSetId, nonNXPTargetCpuInfo);
			VickieDeviceHelper.AddNextoSetDefinition<NextoNXTag>(builder, nextoSetId, nxpTargetCpuInfo);
			// The XP and data logger tags share the Xp master id and differ only in the family ids
			// passed.
			VickieDeviceHelper.AddNextoSetDefinition<NextoXPTag>(builder, nextoXpId, NextoXpressFamilyId, NextoSoftMotionFamilyId);
			VickieDeviceHelper.AddNextoSetDefinition<NextoNLTag>(builder, nextoXpId, NextoDataloggerFamilyId);
		}
	}
}
