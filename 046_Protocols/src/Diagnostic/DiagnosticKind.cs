namespace Protocols.Diagnostic
{
    /// <summary>The kind of a diagnostic variable, which decides the diagnostic GVL it goes to.</summary>
    public enum DiagnosticKind
    {
        Default,
        System,
        Module,
        Server,
        Network,
        ModuleCentric,
        NextoDiagnostic
    }
}
