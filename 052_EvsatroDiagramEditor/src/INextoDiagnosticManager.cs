/*
 * Decides, per PLC identification, whether symbolic diagnostics are used.
 */
namespace Evsatro.DiagramEditor
{
    using global::_3S.ElreVia.Core.Device;

    public interface INextoDiagnosticManager
    {
        bool UseSymbolicDiagnostic(IDeviceIdentification plcIdentification);
    }
}
