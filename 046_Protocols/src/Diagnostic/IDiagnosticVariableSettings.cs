namespace Protocols.Diagnostic
{
    /// <summary>A plug-in's answer whether the diagnostic GVLs are written for a project.</summary>
    public interface IDiagnosticVariableSettings
    {
        bool IsSupported { get; }

        bool IsMatch(int projectHandle);
    }
}
