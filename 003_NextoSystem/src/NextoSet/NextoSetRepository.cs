/*
 * Serves sets of definitions selected by tag type. All definitions are collected once, on first
 * use, from the registered initializers. Each call then filters them and wraps the result in a new
 * set, whose looks and service are both built from the same list. The set finds the target, CPU
 * and bus devices through its looks and treats every other PLC device as a module.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using CodeObject;

namespace NextoSet {
  [TypeGuid("{4f19985c-7b9b-4758-835d-fcef4178aca1}")]
  internal class NextoSetRepository : INextoSetRepository {
    /// <summary>
    /// The definitions of every set, from the initializers of the loaded plug-ins; read once.
    /// </summary>
    private readonly Lazy<IReadOnlyCollection<NextoSetDefinition>> definitions =
      new Lazy<IReadOnlyCollection<NextoSetDefinition>>(() => NextoSetDefinition.Collect(NextoSystem.AP.Deps.VickieSetDefinitionInitializers));

    /// <summary>
    /// The set of the definitions whose tag is a <typeparamref name="TTag"/>.
    /// </summary>
    public INextoSet GetNextoSet<TTag>() where TTag : INextoTag {
      // A new set is built on every call; a tag type that no definition carries gives a set with
      // an empty list.
      return new NextoSet(definitions.Value.Where(d => d.Tag is TTag).ToList());
    }

    private class NextoSet : INextoSet {
      public NextoSet(IReadOnlyCollection<NextoSetDefinition> definitions) {
        Looks = new NextoLooks(definitions);
        Service = new NextoService(definitions);
      }

      public IMetaObjectStub GetCpuDeviceFrom(IMetaObjectStub referenceStub) {
        // Only the first matching device counts; the result is null when there is none.
        return Looks.Cpu.GetDevicesFrom(referenceStub).FirstOrDefault();
      }

      public NextoLooks Looks { get; }

      public NextoService Service { get; }

      public IEnumerable<IMetaObjectStub> GetModulesFrom(IMetaObjectStub referenceStub) {
        // Modules are the PLC devices that none of the three looks claims. Without a PLC the
        // result is empty; otherwise the filter runs only when the result is enumerated.
        var plc = Finder.GetPlcDeviceFrom(referenceStub);
        if (plc == null) {
          return Enumerable.Empty<IMetaObjectStub>();
        }
        // each device's identification is read once for the three looks
        return plc.GetPlcDevicesFrom().Where(stub => {
          var identification = stub.GetDeviceIdentification();
          return !Looks.Target.IsDevice(identification) && !Looks.Cpu.IsDevice(identification) && !Looks.Bus.IsDevice(identification);
        });
      }

      public IMetaObjectStub GetTargetDeviceFrom(IMetaObjectStub referenceStub) {
        return Looks.Target.GetDevicesFrom(referenceStub).FirstOrDefault();
      }

      public IMetaObjectStub GetBusDeviceFrom(IMetaObjectStub referenceStub) {
        return Looks.Bus.GetDevicesFrom(referenceStub).FirstOrDefault();
      }
    }
  }
}
