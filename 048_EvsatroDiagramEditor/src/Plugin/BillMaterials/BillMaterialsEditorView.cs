/*
 * Combines a BillMaterialEditor and a BillMaterialsPage built on it into a floating editor view
 * that can also print. The constructor creates one editor and hands it to the page, and Caption
 * and printing read from that same editor. Captions come from the object's name, the selection and
 * marking members do nothing, and no standard command is enabled.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Printing;
using _3S.ElreVia.Core.SimpleStringLocalizer;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.Core;

using Evsatro.Resources;
using Evsatro.Utilities.Print;

#endregion

namespace Evsatro.DiagramEditor.Plugin.BillMaterials
{
    [TypeGuid("0A4D6075-FDB8-428D-82A9-17BCA72AA025")]
    public class BillMaterialsEditorView : IEditorView, IPrintableEx
    {
        #region Fields

        private BillMaterialEditor _editor;
        private BillMaterialsPage _control;
        /// <summary>
        /// Column headers for printing; their order must match the name, description, count layout
        /// of each BillMaterials row.
        /// </summary>
        private static readonly string[] ColumnsNames = new string[]
        {
            Evsatro.Resources.Strings.BillMaterials_ColumnDevice,
            Evsatro.Resources.Strings.BillMaterials_ColumnDescription,
            Evsatro.Resources.Strings.BillMaterials_ColumnCount
        };

        #endregion Fields

        #region Constructor

        public BillMaterialsEditorView()
        {
            _editor = new BillMaterialEditor();
            _control = new BillMaterialsPage(_editor);
        }

        #endregion Constructor

        #region Methods

        #region IEditorView Members

        public IEditor Editor
        {
            get { return _editor; }
        }

        public string Caption
        {
            // Reads the name through GetObjectToRead, which fills the editor's cached meta object
            // when it is empty.
            get { return Editor.GetObjectToRead().Name; }
        }

        public System.Windows.Forms.Control Control
        {
            get { return _control; }
        }

        public DockingPosition DefaultDockingPosition
        {
            // Float is both the default and the only allowed docking position.
            get { return DockingPosition.Float; }
        }

        public string Description
        {
            get { return Caption; }
        }

        public Icon LargeIcon
        {
            get { return Icons.BillMaterials; }
        }

        public System.Windows.Forms.Control[] Panes
        {
            get { return null; }
        }

        public DockingPosition PossibleDockingPositions
        {
            get { return DockingPosition.Float; }
        }

        public Icon SmallIcon
        {
            get { return Icons.BillMaterials; }
        }

        #endregion IEditorView Members

        #region IView Members

        public int ComparePositions(long nPosition1, long nPosition2)
        {
            return 0;
        }

        public void GetSelection(out long nPosition, out int nLength)
        {
            // Reports position -1 and length 0 on every call, because this view tracks no
            // selection.
            nPosition = -1;
            nLength = 0;
        }

        public void Mark(long nPosition, int nLength, object tag)
        { }

        public void Select(long nPosition, int nLength)
        { }

        public void UnmarkAll(object tag)
        { }

        #endregion IView Members

        #region IStandardCommandTarget Members

        public bool CanExecuteStandardCommand(Guid commandGuid)
        {
            return false;
        }

        public void ExecuteStandardCommand(Guid commandGuid)
        { }

        #endregion IStandardCommandTarget Members

        /// <summary>
        /// Two views are equal when their editors refer to the same project handle and object GUID.
        /// </summary>
        public override bool Equals(object obj)
        {
            var aux = obj as BillMaterialsEditorView;
            return (aux != null) && Editor.Equals(aux.Editor);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;

                hash = hash * 23 + _control.GetHashCode();
                hash = hash * 23 + _editor.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// Ignores the position and length. The job carries a single table titled with the object
        /// name and filled with the rows BillMaterials computes at call time, and the width array
        /// has one entry per column.
        /// </summary>
        public IPrintPainterEx CreatePrintPainter(long nPosition, int nLength)
        {
            var name = _editor.GetObjectToRead().Name;
            var job = new PrintJob(name);

            job.Add(new PrintTable(name, ColumnsNames, new int[] { -1, 0, -1 }, _editor.BillMaterials));

            return job;
        }

        #endregion Methods
    }
} // Evsatro.DiagramEditor.Plugin.BillMaterials
