using _3S.ElreVia.Core.Device;

namespace Protocols.Diagnostic
{
    /// <summary>Decides for a PLC whether its system diagnostics go to a separate GVL ("System_Diagnostics").</summary>
    public interface ISeparatedDiagnosticVariable
    {
        bool IsMatch(IDeviceIdentification deviceIdentification);

        bool IsOldProjectsSeparatedDiagnosticVariable();
    }
}
