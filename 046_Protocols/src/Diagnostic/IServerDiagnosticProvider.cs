using _3S.ElreVia.Core.Objects;

namespace Protocols.Diagnostic
{
    /// <summary>Tells whether the server diagnostics of a PLC count as system diagnostics.</summary>
    public interface IServerDiagnosticProvider
    {
        bool IsSystemDiagnostic(IMetaObjectStub targetStub);
    }
}
