/*
 * Declares the Nexto diagnostic kind as the one this diagnostic variable form plugin handles; it
 * holds no state.
 */
namespace Evsatro.DiagramEditor.Diagnostic {
  using Protocols.Diagnostic;
  using _3S.ElreVia.Core.Components;

  [TypeGuid("{ed497fe6-dd3d-44d9-a420-d7f4e1add30a}")]
  public class DiagnosticVariableFormPluginProvider : IDiagnosticVariableFormPluginProvider {
    public DiagnosticKind DiagnosticKind {
      get { return DiagnosticKind.NextoDiagnostic; }
    }
  }
}
