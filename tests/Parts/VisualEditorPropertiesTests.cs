using System;
using System.Linq;
using System.Windows.Forms;
using PELTELOR.ElreVia.PropertyView;
using PELTELOR.ElreVia.VisualEditor;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;
using PViews = PELTELOR.ElreVia.Core.Views;
using Xunit;

namespace Tests.Parts
{
    public class VisualEditorPropertiesTests : IDisposable
    {
        public void Dispose() => CorePlatform.CloseAll();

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
                Assert.Equal(new object[] { "X", "Y", "Width", "Height", "Text", "MOUSEDOWN", "MOUSEENTER", "MOUSELEAVE", "MOUSEMOVE", "MOUSEUP", "Keyboard" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));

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

        /// <summary>
        /// An input event of the rectangle selected in the editor, its value edited in the property view, opens the input
        /// configuration; an action changing to another visualisation, added there, set in its control and confirmed, is
        /// the event's action in the element's input configuration, and the visualisation's code runs it.
        /// </summary>
        [Fact]
        public void AnActionAddedInTheInputConfigurationOfAnEventIsTheElementsAndItsCodeRunsIt()
        {
            EditMouseDown(dialog =>
            {
                ((Button)dialog.Controls["_btnAdd"]).PerformClick();
                dialog.Controls["_pnlAction"].Controls.OfType<ChangeVisuInputActionControl>().Single().AssignValue = "Main";
                ((Button)dialog.Controls["_btnOk"]).PerformClick();
            }, (elem, mo) =>
            {
                var inputEvent = Assert.Single(elem.InputConfiguration.InputEvents);
                Assert.Equal("EXECUTEMOUSEDOWN", inputEvent.MethodName);
                Assert.IsType<ChangeVisuInputAction>(Assert.Single(inputEvent.Actions));

                // the manager added with the visualisation gets its client
                PELTELOR.ElreVia.VisualObject.Utilities.IsApplicationWithVisuManager(mo.ProjectHandle, mo.ParentObjectGuid, out VisualManagerObject manager);
                new PELTELOR.ElreVia.Core.Objects.ObjectManager().AddObject(mo.ProjectHandle, manager.MetaObject.ObjectGuid, Guid.NewGuid(), new WebVisualizationObject(), "WebVisualization");
                var profiles = (PELTELOR.ElreVia.VisualElemRepository.Profiles.VisualizationProfileManager)PELTELOR.ElreVia.VisualObject.APEnvironment.VisualizationProfileMgr;
                profiles.ActiveProfile = new PELTELOR.ElreVia.VisualElemRepository.Profiles.VisualizationProfile("Profile", null);
                try
                {
                    ((PELTELOR.ElreVia.Core.IEngine9)PELTELOR.ElreVia.VisualObject.APEnvironment.Engine).UpdateLanguageModel(mo.ProjectHandle, mo.ObjectGuid);
                }
                finally
                {
                    profiles.ActiveProfile = null;
                }
                Assert.Contains("SetMainVisu(pClientData, 'Main');", PELTELOR.ElreVia.Core.LanguageModel.LanguageModelManager.ProvidedLanguageModels[mo.ObjectGuid]);
            });
        }

        /// <summary>The input configuration cancelled leaves the event's actions as they were, though one was changed and
        /// one added in it.</summary>
        [Fact]
        public void ACancelledInputConfigurationLeavesTheEventsActions()
        {
            var action = new ChangeVisuInputAction(ChangeType.Assignment, "Main", string.Empty);
            EditMouseDown(dialog =>
            {
                var tree = (TreeView)dialog.Controls["_tvEvents"];
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                dialog.Controls["_pnlAction"].Controls.OfType<ChangeVisuInputActionControl>().Single().AssignValue = "Other";
                ((Button)dialog.Controls["_btnAdd"]).PerformClick();
                ((Button)dialog.Controls["_btnCancel"]).PerformClick();
            }, (elem, mo) =>
            {
                Assert.Same(action, Assert.Single(Assert.Single(elem.InputConfiguration.InputEvents).Actions));
                Assert.Equal("Main", action.Assign);
            }, action);
        }

        /// <summary>The rectangle's MOUSEDOWN (with the actions configured) edited in the property view, the input
        /// configuration it opens driven as given (the change-visualisation kind chosen), then the check of the editor's element.</summary>
        private static void EditMouseDown(Action<InputConfigurationEditor> drive, Action<IVisualElem, PELTELOR.ElreVia.Core.Objects.IMetaObject> check, params IInputAction[] configured)
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            // another program's tests (the styles editor) may have made their own PELTELOR component
            // manager, whose profile lacks this plug-in (its input action factories)
            PELTELOR.ElreVia.Core.Components.ComponentManager.Singleton.RegisterAssembly(typeof(ChangeVisuInputActionFactory).Assembly);
            var elem = VisualEditorTests.Rectangle(10, 10, 40, 20);
            elem.InstanceName = "GenElemInst_1";
            elem.Selected = true;
            if (configured.Length > 0)
                elem.SetInputActions(new InputEvent(configured, "EXECUTEMOUSEDOWN", "MOUSEDOWN"), configured);
            var view = (CompoundVisualEditor)VisualEditorTests.Open(out VisualObject visu, elem);
            var frame = (PViews.Frame)PELTELOR.ElreVia.Core.SystemInstances.Engine.Frame;
            var properties = (PropertyView)frame.OpenView(new Guid("{458169A4-3ABD-4340-AB70-8B75496D76AA}"), null);
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<InputConfigurationEditor>().FirstOrDefault();
                if (dialog == null)
                    return;
                timer.Stop();
                ((ComboBox)dialog.Controls["_cbFactories"]).SelectedItem = PELTELOR.ElreVia.VisualElem.Strings.ChangeVisu_Name;
                drive(dialog);
            };
            try
            {
                var grid = properties.Controls.OfType<DataGridView>().Single();
                timer.Start();
                grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => Equals(r.Cells[0].Value, "MOUSEDOWN")).Cells[1];
                grid.BeginEdit(false);

                check(((VisualEditor)view.VisualEditor).CurrentVisualElemList.GetVisualElem(0), visu.MetaObject);
            }
            finally
            {
                timer.Dispose();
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
