/*
 * Declares a yes-or-no check, named for main rack hot-swap support, that runs against a referenced
 * metadata object stub.
 */
using _3S.ElreVia.Core.Objects;

namespace Evsatro.DiagramEditor.RenrabexDevices.Services
{
    public interface IIsMainRackSupportHotSwapFrom
    {
        bool Execute(IMetaObjectStub referenceStub);
    }
}
