/*
 * Supplies the limit and current usage for one software metric: fieldbus devices whose
 * identification type is in a fixed set. The limit comes from the OEM features for the PLC
 * identification. The usage is counted over every device the finder returns.
 */
using System.Collections.Generic;
using System.Linq;
using CdsObjectsHelper.Objects;
using CommunityToolkit.Diagnostics;
using Evsatro.DiagramEditor.OemSettings;

namespace Evsatro.DiagramEditor.Verifications.SoftwareMetrics.Strategies
{
	internal class VerifyNonComplexFieldbusDevicesStrategy : ISoftwareMetricVerificationStrategy
	{
		private readonly IFinder finder;

		private readonly IOemCommonFeatures oemCommonFeatures;

		public string ErrorMessage => Strings.VerifyNonComplexFieldbusDevicesError;

		public string InfoMessage => Strings.VerifyNonComplexFieldbusDevicesInfo;

		public VerifyNonComplexFieldbusDevicesStrategy(IFinder finder, IOemCommonFeatures oemCommonFeatures)
		{
			Guard.IsNotNull<IFinder>(finder, "finder");
			Guard.IsNotNull<IOemCommonFeatures>(oemCommonFeatures, "oemCommonFeatures");
			this.finder = finder;
			this.oemCommonFeatures = oemCommonFeatures;
		}

		public int GetMaxCount()
		{
			// The limit depends on the PLC device identification, so each PLC model can have its
			// own limit.
			return oemCommonFeatures.GetSoftwareMetricsMaxNonComplexFieldbusDevicesCount(finder.PlcDeviceIdentification);
		}

		public int GetUsedCount()
		{
			// The device identification type codes that this metric counts.
			HashSet<int> nonComplexDeviceTypes = new HashSet<int>
			{
				16, 17, 24, 32, 34, 88, 115, 90, 94
			};
			// Each device stub is converted to IDeviceObject only to read its identification type.
			IEnumerable<int> allDevicesTypes = from stub in finder.GetAllDevices()
				select CodeObject.MetaObjectStubExtension.To<_3S.ElreVia.DeviceObject.IDeviceObject>(stub, false).DeviceIdentification.Type;
			// Each device counts once, so two devices of type 16 add 2 to the result.
			return allDevicesTypes.Count(delegate (int type)
			{
				HashSet<int> hashSet = nonComplexDeviceTypes;
				return hashSet.Contains(type);
			});
		}
	}
}
