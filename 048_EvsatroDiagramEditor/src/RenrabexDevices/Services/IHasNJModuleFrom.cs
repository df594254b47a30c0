/*
 * Declares a yes-or-no check, named for NJ modules, that runs against a referenced metadata object
 * stub.
 */
using _3S.ElreVia.Core.Objects;

namespace Evsatro.DiagramEditor.RenrabexDevices.Services
{
    public interface IHasNJModuleFrom
    {
        bool Execute(IMetaObjectStub referenceStub);
    }
}
