// Stand-in for the host platform: the binary archive reader the editors' clipboards and object copies are handed
// ({FC219EFA}): it reads what the writer {09F6E846} wrote, as the platform's other binary archive reader does.
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.Core.Objects
{
    [TypeGuid("{FC219EFA-AD09-425e-9F61-DD7D291245D0}")]
    public class BinaryArchiveReader3 : BinaryArchiveReader
    {
    }
}
