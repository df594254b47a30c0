/*
 * Document view that shows and prints a bill of materials. The constructor creates one editor and
 * passes that same instance to the page control, so the page and the print output read rows from
 * one source. The host calls SetObject to bind the editor before Caption, Description or printing
 * are used, since those read the object's name through the editor. Selection, marking and standard
 * commands are not supported: they return neutral values or do nothing.
 */
#region

using System;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Printing;
using _3S.ElreVia.Core.Views;
using Evsatro.Resources;
using Evsatro.Utilities.Print;

#endregion

namespace Evsatro.DiagramEditor.BillMaterials
{
    [_3S.ElreVia.Core.Components.TypeGuid("0A4D6075-FDB8-428D-82A9-17BCA72AA025")]
    public class BillMaterialsEditorView : IEditorView, IPrintableEx
    {
        /// <summary>
        /// Column headers in the same order as the rows BillMaterials returns: count, device,
        /// description.
        /// </summary>
        private static readonly String[] ColumnsNames = new[]
            {Strings.BillMaterials_ColumnCount, Strings.BillMaterials_ColumnDevice, Strings.BillMaterials_ColumnDescription};

        private readonly BillMaterialEditor _editor;
        private readonly BillMaterialsPage _control;

        public BillMaterialsEditorView()
        {
            _editor = new BillMaterialEditor();
            _control = new BillMaterialsPage(_editor);
        }

        #region IEditorView Members

        public IEditor Editor
        {
            get { return _editor; }
        }

        #endregion

        #region IView Members

        public string Caption
        {
            // Fetches the read copy through the editor, or reuses the cached one, so SetObject
            // must have been called first.
            get { return Editor.GetObjectToRead().Name; }
        }

        public System.Windows.Forms.Control Control
        {
            get { return _control; }
        }

        public DockingPosition DefaultDockingPosition
        {
            get { return DockingPosition.Document; }
        }

        public string Description
        {
            get { return Caption; }
        }

        public System.Drawing.Icon LargeIcon
        {
            get { return Icons.BillMaterials; }
        }

        public System.Windows.Forms.Control[] Panes
        {
            get { return null; }
        }

        public DockingPosition PossibleDockingPositions
        {
            get { return DockingPosition.Document; }
        }

        public System.Drawing.Icon SmallIcon
        {
            get { return Icons.BillMaterials; }
        }

        public int ComparePositions(long nPosition1, long nPosition2)
        {
            return 0;
        }

        public void GetSelection(out long nPosition, out int nLength)
        {
            // Position -1 with length 0 reports that nothing is selected.
            nPosition = -1;
            nLength = 0;
        }

        public void Mark(long nPosition, int nLength, object tag)
        {
        }

        public void Select(long nPosition, int nLength)
        {
        }

        public void UnmarkAll(object tag)
        {
        }

        public bool CanExecuteStandardCommand(Guid commandGuid)
        {
            return false;
        }

        public void ExecuteStandardCommand(Guid commandGuid)
        {
        }

        #endregion

        #region [Operators overload region]
        
        public override bool Equals(object obj)
        {
            var other = obj as BillMaterialsEditorView;

            // Views are equal when their editors are, that is when they show the same project
            // handle and object GUID.
            return other != null && Editor.Equals(other.Editor);
        }

        public override int GetHashCode()
        {
            int hash = (17 * 23) + _control.GetHashCode();
            hash = (hash * 23) + _editor.GetHashCode();
            return hash;
        }
        #endregion
        
        #region [IPrintableEx methods region]
        public _3S.ElreVia.Core.Printing.IPrintPainterEx CreatePrintPainter(long nPosition, int nLength)
        {
            // The object name serves both as the job title and as the table title.
            var title = _editor.GetObjectToRead().Name;
            var printJob = new PrintJob(title);

            // Rows come from the editor's BillMaterials, built afresh at print time, so the
            // printout reflects the installed products and flags at that moment.
            printJob.Add(new PrintTable(title, ColumnsNames, new[] { -1, -1, 0 }, _editor.BillMaterials));
            return printJob;
            
        }

        
        #endregion

        /// <summary>The host opens the view on an object through this; the editor reads it.</summary>
        public void SetObject(int projectHandle, Guid objectGuid)
        {
            _editor.SetObject(projectHandle, objectGuid);
        }
    }
}
