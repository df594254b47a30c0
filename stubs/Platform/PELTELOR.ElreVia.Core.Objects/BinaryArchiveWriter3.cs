// Stand-in for the host platform: the binary archive writer the editors' clipboards and object copies are handed
// ({09F6E846}, an IArchiveWriter3): it writes as the platform's other binary archive writer does.
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.Core.Objects
{
    [TypeGuid("{09F6E846-4A4C-42b7-A18A-FC6B591081D8}")]
    public class BinaryArchiveWriter3 : BinaryArchiveWriter, IArchiveWriter3
    {
    }
}
