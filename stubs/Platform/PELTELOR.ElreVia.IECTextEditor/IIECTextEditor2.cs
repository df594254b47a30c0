// Stand-in for the host platform: the IEC text editor a plug-in embeds (the visual editor's interface tab): it edits
// the text document a provider gives for its host editor's object.
using System;
using System.Drawing;
using PELTELOR.ElreVia.Core.Views;

namespace PELTELOR.ElreVia.IECTextEditor
{
    public interface IIECTextEditor2 : IEditorView
    {
        void Initialize(IEditor hostEditor, Icon smallIcon, Icon largeIcon, ITextDocumentProvider textDocumentProvider, MonitoringMode monitoringMode, bool bSingleLine);

        bool ReadOnly { get; set; }

        void Reload();

        void GetSelection(out long nPosition, out int nLength);

        void Select(long nPosition, int nLength);

        void Mark(long nPosition, int nLength, object tag);

        void UnmarkAll(object tag);

        bool CanExecuteStandardCommand(Guid commandGuid);

        void ExecuteStandardCommand(Guid commandGuid);
    }

    public interface IIECTextEditor6 : IIECTextEditor2
    {
        bool ShowPrecompileErrors { get; set; }
    }
}
