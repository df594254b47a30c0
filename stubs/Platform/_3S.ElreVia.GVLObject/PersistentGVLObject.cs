// Stand-in for the host platform: a persistent variable list object; like a global variable list, it is its own
// textual declaration.
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.GVLObject
{
    [TypeGuid("{261bd6e6-249c-4232-bb6f-84c2fbeef430}")]
    public class PersistentGVLObject : GVLObject, IPersistentGVLObject
    {
    }
}
