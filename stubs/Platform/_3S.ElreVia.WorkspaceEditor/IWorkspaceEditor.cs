// Stand-in for the host platform: the editor of a project's workspace (its settings sections). The stand-in
// has no workspace editor; 048's page-setup customization asks one for a section.
using System;

namespace _3S.ElreVia.WorkspaceEditor
{
    public interface IWorkspaceEditor
    {
        /// <summary>Selects the section of the editor whose GUID is given.</summary>
        void InitializeSelection(Guid sectionGuid);
    }
}
