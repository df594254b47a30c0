// Stand-in for the host platform: the POU editor. Its declaration and its structured-text implementation stand in
// two text boxes; what is typed goes to the POU's text documents, and a change of the documents from elsewhere
// (a refactoring) shows when the application is idle. As the host's text editors do, it tells the refactoring
// commands what the caret is on: a variable the POU declares (the name at the caret, or the selected one), else
// the POU itself; as the host's declaration editor, it deletes the declaration line of a variable a refactoring removes.
using System;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core.ComponentModel;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Refactoring;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.POUObject;
using PELTELOR.ElreVia.Refactoring;
using PELTELOR.ElreVia.STObject;
using PELTELOR.ElreVia.TextDocument;
using PELTELOR.ElreVia.VarDeclObject;

namespace PELTELOR.ElreVia.STEditor
{
    public class STEditorView : UserControl, IEditorView, IRefactoringCommandContext
    {
        private readonly TextBox _declaration = new TextBox { Multiline = true, AcceptsTab = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Top, Height = 160 };
        private readonly TextBox _implementation = new TextBox { Multiline = true, AcceptsTab = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
        private TextBox _focused;
        private bool _bLoading;
        private IRefactoringService _refactoring;

        public STEditorView()
        {
            Controls.Add(_implementation);
            Controls.Add(new Splitter { Dock = DockStyle.Top });
            Controls.Add(_declaration);
            foreach (TextBox box in new[] { _declaration, _implementation })
            {
                box.Enter += (s, e) => _focused = (TextBox)s;
                box.TextChanged += (s, e) => Store((TextBox)s);
            }
            Application.Idle += OnIdle;
            Disposed += (s, e) => Application.Idle -= OnIdle;
        }

        public Control Control => this;
        public int ProjectHandle { get; private set; }
        public Guid ObjectGuid { get; private set; }

        /// <summary>The editor of the view's object (the host asks a view for it).</summary>
        public IEditor Editor => new ObjectEditor(ProjectHandle, ObjectGuid);

        /// <summary>The name of the view's object.</summary>
        public string Caption => Editor.GetObjectToRead().Name;

        /// <summary>The text boxes handle the standard commands by their own keys; the frame's commands are not taken.</summary>
        public bool CanExecuteStandardCommand(Guid commandGuid) => false;

        public void ExecuteStandardCommand(Guid commandGuid)
        {
        }

        public void SetObject(int nProjectHandle, Guid objectGuid)
        {
            ProjectHandle = nProjectHandle;
            ObjectGuid = objectGuid;
            Reload();
            // the refactoring service as the plug-ins get it through the component model (009's commands perform with it)
            Services services = new Services();
            ComponentModel.Singleton.InjectDependencies(services, typeof(Services));
            if (_refactoring == null && (_refactoring = services.Refactoring.Value) != null)
            {
                _refactoring.RefactoringPerforming += OnRefactoringPerforming;
                Disposed += (s, e) => _refactoring.RefactoringPerforming -= OnRefactoringPerforming;
            }
        }

        /// <summary>A variable of the POU that a refactoring removes loses its declaration line (the refactoring changes its uses and calls).</summary>
        private void OnRefactoringPerforming(object sender, RefactoringExecutionEventArgs e)
        {
            ISourcePosition position = (e.Operation as IRefactoringRemoveVariableOperation)?.Variable?.SourcePosition;
            ITextDocument declaration = Document(_declaration);
            int nLine = position == null || position.ObjectGuid != ObjectGuid || declaration == null ? -1 : declaration.FindLineById(position.Position);
            if (nLine < 0)
                return;
            int nEnd = nLine + 1 < declaration.LineCount ? declaration.GetLineStartOffset(nLine + 1) : declaration.GetLineEndOffset(nLine);
            declaration.Remove(declaration.GetLineStartOffset(nLine), nEnd - declaration.GetLineStartOffset(nLine));
        }

        private sealed class Services : IDependencyInjectable
        {
            [InjectSingleInstance(Shared = true)]
            public ISharedSingleInstanceProvider<IRefactoringService> Refactoring { get; private set; }

            public void InjectionComplete()
            {
            }
        }

        public RefactoringContextType GetRefactoringContext(out Guid objectGuid, out string stName)
        {
            objectGuid = ObjectGuid;
            ISignature signature = new LanguageModelManager().GetPrecompileContextOfSignature(null).GetSignature(ObjectGuid);
            stName = _focused == null ? null : NameAt(_focused);
            if (stName != null && signature?[stName] != null)
                return RefactoringContextType.Variable;
            stName = signature?.Name;
            return RefactoringContextType.Object;
        }

        /// <summary>The selected name, or the name the caret is in or at the end of; null on no name.</summary>
        private static string NameAt(TextBox box)
        {
            if (box.SelectionLength > 0)
                return box.SelectedText.Trim();
            string stText = box.Text;
            int nStart = Math.Min(box.SelectionStart, stText.Length);
            int nEnd = nStart;
            while (nStart > 0 && IsNameChar(stText[nStart - 1]))
                nStart--;
            while (nEnd < stText.Length && IsNameChar(stText[nEnd]))
                nEnd++;
            return nEnd > nStart ? stText.Substring(nStart, nEnd - nStart) : null;
        }

        private static bool IsNameChar(char c) => char.IsLetterOrDigit(c) || c == '_';

        private ITextDocument Document(TextBox box)
        {
            IPOUObject pou = ObjectGuid == Guid.Empty ? null : ObjectManager.FindObject(ProjectHandle, ObjectGuid) as IPOUObject;
            return box == _declaration ? (pou?.Interface as ITextVarDeclObject)?.TextDocument : (pou?.Implementation as ISTImplementationObject)?.TextDocument;
        }

        private void Store(TextBox box)
        {
            ITextDocument document = Document(box);
            if (!_bLoading && document != null)
                document.Text = box.Text.Replace("\r\n", "\n");
        }

        private void OnIdle(object sender, EventArgs e) => Reload();

        /// <summary>Shows the documents' texts where they differ from the boxes'; the caret stays where it was.</summary>
        private void Reload()
        {
            foreach (TextBox box in new[] { _declaration, _implementation })
            {
                string stText = Document(box)?.Text;
                if (stText == null || stText == box.Text.Replace("\r\n", "\n"))
                    continue;
                int nCaret = box.SelectionStart;
                _bLoading = true;
                box.Text = stText.Replace("\n", "\r\n");
                box.SelectionStart = Math.Min(nCaret, box.TextLength);
                _bLoading = false;
            }
        }
    }
}
