/*
 * Asks the same symbolic-diagnostics question as the manager contract, per PLC identification.
 */
namespace Evsatro.DiagramEditor
{
    using global::_3S.ElreVia.Core.Device;

    public interface INextoDiagnosticProvider
    {
        bool UseSymbolicDiagnostic(IDeviceIdentification plcIdentification);
    }
}
