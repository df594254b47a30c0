// Stand-in for the host platform: the IEC text editor, a text box over the text document its provider gives for the
// host editor's object. What is typed goes to the object to modify; a position is the line id and the column.
using System;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.TextDocument;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.IECTextEditor
{
    [TypeGuid("{92eabb95-1c9a-4b26-9012-3d9e8a470be5}")]
    public class IECTextEditor : UserControl, IIECTextEditor6
    {
        private readonly TextBox _text = new TextBox { Multiline = true, AcceptsTab = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, WordWrap = false };
        private IEditor _hostEditor;
        private ITextDocumentProvider _provider;
        private bool _bLoading;

        public IECTextEditor()
        {
            Controls.Add(_text);
            _text.TextChanged += (s, e) => Store();
        }

        public void Initialize(IEditor hostEditor, Icon smallIcon, Icon largeIcon, ITextDocumentProvider textDocumentProvider, MonitoringMode monitoringMode, bool bSingleLine)
        {
            _hostEditor = hostEditor;
            _provider = textDocumentProvider;
            _text.Multiline = !bSingleLine;
        }

        public Control Control => this;

        public IEditor Editor => _hostEditor;

        /// <summary>The name of the host editor's object.</summary>
        public string Caption => _hostEditor?.GetObjectToRead()?.Name;

        public int ProjectHandle { get; private set; }

        public Guid ObjectGuid { get; private set; }

        public void SetObject(int nProjectHandle, Guid objectGuid)
        {
            ProjectHandle = nProjectHandle;
            ObjectGuid = objectGuid;
        }

        public bool ReadOnly
        {
            get { return _text.ReadOnly; }
            set { _text.ReadOnly = value; }
        }

        public bool ShowPrecompileErrors { get; set; }

        /// <summary>Shows the document's text as the host editor's object holds it.</summary>
        public void Reload()
        {
            ITextDocument document = Document(_hostEditor?.GetObjectToRead());
            _bLoading = true;
            try
            {
                _text.Text = document == null ? string.Empty : document.Text.Replace("\r\n", "\n").Replace("\n", "\r\n");
            }
            finally
            {
                _bLoading = false;
            }
        }

        private void Store()
        {
            if (_bLoading || _text.ReadOnly || _hostEditor == null)
                return;
            ITextDocument document = Document(_hostEditor.GetObjectToModify());
            if (document != null)
                document.Text = _text.Text.Replace("\r\n", "\n");
        }

        private ITextDocument Document(IMetaObject mo)
        {
            return mo == null || _provider == null ? null : _provider.GetTextDocument(mo.Object);
        }

        public void GetSelection(out long nPosition, out int nLength)
        {
            int nLine = _text.GetLineFromCharIndex(_text.SelectionStart);
            int nColumn = _text.SelectionStart - _text.GetFirstCharIndexFromLine(nLine);
            ITextDocument document = Document(_hostEditor?.GetObjectToRead());
            long nLineId = document != null && nLine < document.LineCount ? document.GetLineId(nLine) : nLine;
            nPosition = PositionHelper.CombinePosition(nLineId, (short)nColumn);
            nLength = _text.SelectionLength;
        }

        public void Select(long nPosition, int nLength)
        {
            long nLineId;
            short nColumn;
            PositionHelper.SplitPosition(nPosition, out nLineId, out nColumn);
            ITextDocument document = Document(_hostEditor?.GetObjectToRead());
            int nLine = document == null ? -1 : document.FindLineById(nLineId);
            if (nLine < 0 || nLine >= _text.Lines.Length)
                return;
            int nStart = _text.GetFirstCharIndexFromLine(nLine) + Math.Max((int)nColumn, 0);
            _text.Select(Math.Min(nStart, _text.TextLength), Math.Max(nLength, 0));
            _text.ScrollToCaret();
        }

        /// <summary>The text box shows no markers.</summary>
        public void Mark(long nPosition, int nLength, object tag)
        {
        }

        public void UnmarkAll(object tag)
        {
        }

        /// <summary>The text box handles the standard commands by its own keys; the frame's commands are not taken.</summary>
        public bool CanExecuteStandardCommand(Guid commandGuid)
        {
            return false;
        }

        public void ExecuteStandardCommand(Guid commandGuid)
        {
        }
    }
}
