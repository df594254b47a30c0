namespace Protocols.Diagnostic
{
    /// <summary>
    /// Marks a plug-in whose device bindings with diagnostics get a diagnostic variable of this
    /// kind (see UpdateDiagnosticVaribleFromPlugins).
    /// </summary>
    public interface IDiagnosticVariableFormPluginProvider
    {
        DiagnosticKind DiagnosticKind { get; }
    }
}
