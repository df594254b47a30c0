/*
 * Reports whether cluster redundancy, CPU redundancy or either one is enabled for the CPU device
 * that owns a given object stub. Each public method finds that CPU through the Nexto set and takes
 * the first connector of its device. It then reads a boolean parameter from that connector through
 * the shared parameter helper. IsRedundantFrom resolves the connector once and checks cluster
 * before CPU, stopping at the first true.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeBase.Extensions;
using CodeObject;

namespace NextoSystem {
  [TypeGuid("{CC01DF1C-D402-4D01-ABC7-70FE0EDC7163}")]
  internal class RedundancyHelper : IRedundancyHelper {
    public bool IsClusterRedundancyEnabledFrom(IMetaObjectStub referenceStub) {
      IConnector connector = this.GetMastertoolConnector(referenceStub);
      return this.IsClusterRedundancyEnabledFrom(connector);
    }
    public bool IsCpuRedundancyEnabledFrom(IMetaObjectStub referenceStub) {
      IConnector connector = this.GetMastertoolConnector(referenceStub);
      return this.IsCpuRedundancyEnabledFrom(connector);
    }
    public bool IsRedundantFrom(IMetaObjectStub referenceStub) {
      IConnector connector = this.GetMastertoolConnector(referenceStub);
      return this.IsClusterRedundancyEnabledFrom(connector) || this.IsCpuRedundancyEnabledFrom(connector);
    }
    /// <summary>
    /// The cluster and CPU checks differ only in the parameter id they read.
    /// </summary>
    private bool IsClusterRedundancyEnabledFrom(IConnector connector) {
      return this.GetRedundancyParameterValue(connector, 2231369733L);
    }
    private bool IsCpuRedundancyEnabledFrom(IConnector connector) {
      return this.GetRedundancyParameterValue(connector, 2231369739L);
    }
    private bool GetRedundancyParameterValue(IConnector connector, long parameterId) {
      return AP.Deps.ParameterHelper.GetBoolValue(connector, parameterId, false);
    }
    /// <summary>
    /// Returns null when the stub has no CPU device or the CPU stub does not convert to a device
    /// object; callers pass that null on to the parameter helper unchanged.
    /// </summary>
    private IConnector GetMastertoolConnector(IMetaObjectStub referenceStub) {
      IMetaObjectStub cpuStub = AP.NextoSystem.GetCpuDeviceFrom(referenceStub);
      IDeviceObject device = cpuStub?.To<IDeviceObject>(false);
      if (device == null) {
        return null;
      }
      return device.Connectors.GetFirstConnector();
    }
  }
}
