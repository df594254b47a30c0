using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using CodeObject;

namespace NextoSet {
  [TypeGuid("{4f19985c-7b9b-4758-835d-fcef4178aca1}")]
  internal class NextoSetRepository : INextoSetRepository {
    public INextoSet GetNextoSet<TTag>() where TTag : INextoTag {
      return new NextoSet();
    }

    /// <summary>
    /// The CPU is the PLC device, the top-level device that holds the object.
    /// </summary>
    private class NextoSet : INextoSet {
      public IMetaObjectStub GetCpuDeviceFrom(IMetaObjectStub referenceStub) {
        return Finder.GetPlcDeviceFrom(referenceStub);
      }
    }
  }
}
