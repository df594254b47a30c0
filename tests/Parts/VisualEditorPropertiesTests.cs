using System;
using System.Linq;
using System.Windows.Forms;
using PELTELOR.ElreVia.PropertyView;
using PELTELOR.ElreVia.VisualEditor;
using PELTELOR.ElreVia.VisualElem;
using PViews = PELTELOR.ElreVia.Core.Views;
using Xunit;

namespace Tests.Parts
{
    public class VisualEditorPropertiesTests
    {
        /// <summary>
        /// The property view the frame opens (as the editor opens it when an element is selected) shows the properties
        /// of the rectangle selected in the editor in front; a value typed there goes through the editor to the
        /// element, and the editor's undo takes it back.
        /// </summary>
        [Fact]
        public void AValueTypedInThePropertyViewChangesTheSelectedElementAndUndoTakesItBack()
        {
            var elem = VisualEditorTests.Rectangle(10, 10, 40, 20);
            elem.Selected = true;
            var view = (CompoundVisualEditor)VisualEditorTests.Open(out _, elem);
            var frame = (PViews.Frame)PELTELOR.ElreVia.Core.SystemInstances.Engine.Frame;
            var properties = (PropertyView)frame.OpenView(new Guid("{458169A4-3ABD-4340-AB70-8B75496D76AA}"), null);
            try
            {
                var editor = (VisualEditor)view.VisualEditor;
                var grid = properties.Controls.OfType<DataGridView>().Single();
                Assert.Equal(new object[] { "X", "Y", "Width", "Height", "Text", "Keyboard" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));

                grid.Rows[0].Cells[1].Value = "25";

                Assert.Equal(25, X(editor.CurrentVisualElemList.GetVisualElem(0)));
                Assert.Equal(25, grid.Rows[0].Cells[1].Value);
                editor.UndoManager.Undo();
                Assert.Equal(10, X(editor.CurrentVisualElemList.GetVisualElem(0)));
            }
            finally
            {
                frame.CloseView(properties);
                VisualEditorTests.Close(view);
            }
        }

        private static int X(IVisualElem elem)
        {
            var rect = System.Drawing.Rectangle.Empty;
            elem.GetRect(ref rect, true, true);
            return rect.X;
        }
    }
}
