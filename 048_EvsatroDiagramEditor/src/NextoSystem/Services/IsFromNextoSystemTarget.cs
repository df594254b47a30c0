using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using Evsatro.DiagramEditor;

namespace NextoSystem.Services
{
    /// <summary>
    /// The object is from a Nexto system target when a Nexto set looks on its controller as a
    /// target. The type GUID is this class's own; no file named one.
    /// </summary>
    [TypeGuid("{a5a9c809-624d-4693-9367-9261319fb5cb}")]
    public class IsFromNextoSystemTarget : IIsFromNextoSystemTarget
    {
        public bool Execute(IMetaObjectStub referenceStub)
        {
            return AP.NextoSystem.GetTargetDeviceFrom(referenceStub) != null;
        }
    }
}
