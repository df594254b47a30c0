/*
 * Extends IProjectWizard with two boolean flags that callers can both read and set.
 */
using _3S.ElreVia.Core.Objects;

namespace Evsatro.DiagramEditor.Wizard {
    public interface IDiagramEditorProjectWizard : IProjectWizard {
        bool IsConverter { get; set; }
        bool IsClusterRedundant { get; set; }
    }
}
