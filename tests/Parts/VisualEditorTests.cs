using System;
using System.Linq;
using PELTELOR.ElreVia.VisualEditor;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualElements;
using PELTELOR.ElreVia.VisualObject;
using PObjects = PELTELOR.ElreVia.Core.Objects;
using PViews = PELTELOR.ElreVia.Core.Views;
using Xunit;

namespace Tests.Parts
{
    public class VisualEditorTests : IDisposable
    {
        public void Dispose() => CorePlatform.CloseAll();

        /// <summary>
        /// The frame opens a visualisation with two rectangles through the editor view factory that accepts it: the view
        /// is the compound editor, holding the visual editor, which shows the visualisation's two elements.
        /// </summary>
        [Fact]
        public void TheFrameOpensAVisualisationInTheCompoundEditor()
        {
            var view = Open(out VisualObject visu, Rectangle(10, 10, 40, 20), Rectangle(10, 50, 80, 30));
            try
            {
                var compound = Assert.IsType<CompoundVisualEditor>(view);
                var editor = Assert.IsType<VisualEditor>(compound.VisualEditor);
                Assert.Equal(visu.VisualElemList.Cast<IVisualElem>().Select(e => e.Identification),
                    editor.CurrentVisualElemList.Cast<IVisualElem>().Select(e => e.Identification));
            }
            finally
            {
                Close(view);
            }
        }

        /// <summary>
        /// The interface-editor toggle on the compound editor in front shows the interface tab, and run again hides it.
        /// </summary>
        [Fact]
        public void TheInterfaceToggleSwitchesTheCompoundEditorsTab()
        {
            var view = (CompoundVisualEditor)Open(out _);
            try
            {
                Guid toggle = new Guid("{37463FCB-A66A-4C0E-B7D6-409CA3093DE0}");
                bool before = view.IsTabPageShown(CompoundEditorTabPages.Interface);
                Commands.ExecuteCommand(toggle, new string[0]);
                Assert.NotEqual(before, view.IsTabPageShown(CompoundEditorTabPages.Interface));
                Assert.Equal(!before, ((VisualShowInterfaceEditorCommand)Commands.GetCommandObject(toggle)).Checked);
                Commands.ExecuteCommand(toggle, new string[0]);
                Assert.Equal(before, view.IsTabPageShown(CompoundEditorTabPages.Interface));
            }
            finally
            {
                Close(view);
            }
        }

        /// <summary>
        /// The interface editor the toggle shows edits the visualisation's interface: a declaration typed there is the
        /// stored visualisation's, whose interface service then lists its variable.
        /// </summary>
        [Fact]
        public void ADeclarationTypedInTheInterfaceEditorIsTheVisualisations()
        {
            var view = (CompoundVisualEditor)Open(out VisualObject visu);
            try
            {
                if (!view.IsTabPageShown(CompoundEditorTabPages.Interface))
                    Commands.ExecuteCommand(new Guid("{37463FCB-A66A-4C0E-B7D6-409CA3093DE0}"), new string[0]);
                var text = view.InterfaceEditorView.Control.Controls.OfType<System.Windows.Forms.TextBox>().Single();
                text.Text = "VAR_INPUT\r\n\tnLevel : INT;\r\nEND_VAR\r\n";

                var stored = (VisualObject)new PObjects.ObjectManager().GetObjectToRead(view.ProjectHandle, view.ObjectGuid).Object;
                Assert.Contains("nLevel : INT;", stored.Interface.Text);
                var service = _3S.ElreVia.Core.Components.ComponentManager.Singleton.CreateInstance<IVisualInterfaceService4>(new Guid("{45B724B3-D433-4D3D-BD0D-71042292ED0B}"));
                service.Initialize(stored);
                Assert.Contains(service.GetVariables(GetVariablesRequest.All, false), v => v.Name == "NLEVEL");
            }
            finally
            {
                Close(view);
            }
        }

        /// <summary>
        /// The add-element command lists the installed rectangle and adds one to the visualisation in the editor in
        /// front; undo takes it away again.
        /// </summary>
        [Fact]
        public void TheAddElementCommandAddsARectangleAndUndoTakesItAway()
        {
            var view = (CompoundVisualEditor)Open(out _, Rectangle(10, 10, 40, 20));
            try
            {
                var editor = (VisualEditor)view.VisualEditor;
                Guid add = new Guid("{DB667872-2795-444C-9846-2B4E579026C4}");
                var command = (AddVisualElementCommand)Commands.GetCommandObject(add);
                Assert.Contains("Rectangle", command.Subcommands);

                Commands.ExecuteCommand(add, command.CreateBatchArguments(Array.IndexOf(command.Subcommands, "Rectangle")));

                Assert.Equal(new[] { "VisuFbElemSimple", "VisuFbElemSimple" }, editor.CurrentVisualElemList.Cast<IVisualElem>().Select(e => e.TypeName));
                editor.UndoManager.Undo();
                Assert.Equal(1, editor.CurrentVisualElemList.Count);
            }
            finally
            {
                Close(view);
            }
        }

        /// <summary>The make-same-width command gives the selected elements the width of the first selected one.</summary>
        [Fact]
        public void MakeSameWidthGivesTheSelectedElementsTheFirstOnesWidth()
        {
            var view = (CompoundVisualEditor)Open(out _, Rectangle(10, 10, 40, 20), Rectangle(10, 50, 80, 30));
            try
            {
                var editor = (VisualEditor)view.VisualEditor;
                editor.CurrentVisualElemList.SelectAll(true);

                Commands.ExecuteCommand(new Guid("{C48E34A3-BCAE-44E0-9241-1289B50C587B}"), new string[0]);

                var rects = editor.CurrentVisualElemList.Cast<IVisualElem>().Select(e => { var r = System.Drawing.Rectangle.Empty; e.GetRect(ref r, true, true); return r; }).ToArray();
                Assert.Equal(new System.Drawing.Rectangle(10, 50, 40, 30), rects[1]);
            }
            finally
            {
                Close(view);
            }
        }

        /// <summary>The size commands take the first selected element as the reference: with one selected they are disabled.</summary>
        [Fact]
        public void MakeSameWidthNeedsTwoSelectedElements()
        {
            var view = (CompoundVisualEditor)Open(out _, Rectangle(10, 10, 40, 20), Rectangle(10, 50, 80, 30));
            try
            {
                var editor = (VisualEditor)view.VisualEditor;
                var command = (VisualMakeSameWidth)Commands.GetCommandObject(new Guid("{C48E34A3-BCAE-44E0-9241-1289B50C587B}"));
                editor.CurrentVisualElemList.GetVisualElem(0).Selected = true;
                Assert.False(command.Enabled);
                editor.CurrentVisualElemList.GetVisualElem(1).Selected = true;
                Assert.True(command.Enabled);
            }
            finally
            {
                Close(view);
            }
        }

        /// <summary>
        /// The multiplier copies the selected rectangle, whose text variable indexes an array of a POU of the built
        /// application through the index placeholder, over the array's indices: three in a row (as the dialog is confirmed with
        /// three copies in X), each beside the one before and each with its own index, the original with the first.
        /// </summary>
        [Fact]
        public void TheMultiplierCopiesAnElementOverArrayIndices()
        {
            var elem = Rectangle(10, 10, 40, 20);
            elem.InstanceName = "GenElemInst_1";
            elem.GetVisualElemMember("m_pTextChanges..pVarText", true, null).Value = "PLC_PRG.aValues[$FIRSTDIM$]";
            elem.Selected = true;
            var view = (CompoundVisualEditor)Open(out VisualObject visu, elem);
            try
            {
                var editor = (VisualEditor)view.VisualEditor;
                Guid gdApp = visu.MetaObject.ParentObjectGuid;
                // the application's POU, built by the frame's build (the visualisation manager added with the visualisation
                // has its client)
                var om = new PObjects.ObjectManager();
                om.AddObject(visu.MetaObject.ProjectHandle, gdApp, Guid.NewGuid(), new PELTELOR.ElreVia.POUObject.POUObject("PROGRAM PLC_PRG\nVAR\n    aValues : ARRAY[0..3] OF INT;\nEND_VAR", string.Empty), "PLC_PRG");
                PELTELOR.ElreVia.VisualObject.Utilities.IsApplicationWithVisuManager(visu.MetaObject.ProjectHandle, gdApp, out VisualManagerObject manager);
                om.AddObject(visu.MetaObject.ProjectHandle, manager.MetaObject.ObjectGuid, Guid.NewGuid(), new WebVisualizationObject(), "WebVisualization");
                CorePlatform.Get<_3S.ElreVia.Core.IEngine>().CommandManager.GetCommand(_3S.ElreVia.Core.LanguageModel.BuildCommand.Guid).ExecuteBatch(new string[0]);
                // the user confirms the dialog with three copies in X (a message box in its place is closed, so the test ends)
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                int nTicks = 0;
                timer.Tick += (s, e) =>
                {
                    var dialog = System.Windows.Forms.Application.OpenForms.OfType<PELTELOR.ElreVia.VisualEditor.VisuElementMultiplier.MultiplyElementDialog>().FirstOrDefault();
                    if (dialog == null)
                    {
                        if (++nTicks > 50)
                            System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Modal).ToList().ForEach(f => f.Close());
                        return;
                    }
                    timer.Stop();
                    Controls(dialog).OfType<System.Windows.Forms.NumericUpDown>().First().Value = 3;
                    ((System.Windows.Forms.Button)dialog.AcceptButton).PerformClick();
                };
                timer.Start();

                Commands.ExecuteCommand(new Guid("{984B26EE-E427-4C2F-836F-32A02F9A95E7}"), new string[0]);
                timer.Dispose();

                var elems = editor.CurrentVisualElemList.Cast<IVisualElem>().ToArray();
                Assert.Equal(new[] { "PLC_PRG.aValues[0]", "PLC_PRG.aValues[1]", "PLC_PRG.aValues[2]" }, elems.Select(e => e.GetVisualElemMember("m_pTextChanges..pVarText").Value));
                Assert.Equal(new[] { 10, 50, 90 }, elems.Select(e => { var r = System.Drawing.Rectangle.Empty; e.GetRect(ref r, true, true); return r.X; }));
            }
            finally
            {
                Close(view);
            }
        }

        /// <summary>
        /// A key given to a rectangle's hotkey (its key node, as the editor hands a property change to the element) goes
        /// into the visualisation's hotkey configuration: the key for the rectangle's mouse action, on key down and up;
        /// its events then set to key up only leave the key-up input alone.
        /// </summary>
        [Fact]
        public void AnElementsHotkeyGoesIntoTheVisualisationsHotkeyConfiguration()
        {
            var elem = Rectangle(10, 10, 40, 20);
            var view = (CompoundVisualEditor)Open(out _, elem);
            try
            {
                var editor = (VisualEditor)view.VisualEditor;
                var key = KeyNode(elem);

                // as the editor's property change does: it takes the visualisation for modifying, then hands the value on
                editor.GetObjectToModify();
                elem.PropertiesChanged(new[] { key }, new System.Collections.ArrayList { "F1" });

                var inputs = ((IVisualObject4)editor.CurrentVisualObject).Hotkeys.ConfiguredHotkeys.Where(i => i.ElementId == elem.Id).ToArray();
                Assert.Equal(new[] { "F1", "F1" }, inputs.Select(i => i.Hotkey.CanonicalKeyName));
                Assert.Equal(new[] { true, false }, inputs.Select(i => i.Hotkey.ReactToKeyDown));
                Assert.All(inputs, i => Assert.IsAssignableFrom<IExecuteMouseAction>(i.InputAction));

                // its events set to key up only in the property view, which hands the events as their number: the key-down input goes
                var root = elem.GetPropertyRootNode();
                elem.PropertiesChanged(new[] { root.GetChild(root.ChildCount - 1).GetChild(1) }, new System.Collections.ArrayList { (int)HotkeyRaiseEvents.KeyUp });
                IHotkeyInput input = Assert.Single(((IVisualObject4)editor.CurrentVisualObject).Hotkeys.ConfiguredHotkeys, i => i.ElementId == elem.Id);
                Assert.False(input.Hotkey.ReactToKeyDown);
            }
            finally
            {
                Close(view);
            }
        }

        /// <summary>The hotkey's key editor takes a key's canonical name and refuses any other text (the hotkey name checker).</summary>
        [Fact]
        public void TheHotkeyEditorRefusesANameThatIsNoKey()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var elem = Rectangle(10, 10, 40, 20);
            elem.SetHotkeysInformation(null, new PELTELOR.ElreVia.VisualObject.VisualEditor.Hotkeys.HotkeyConfiguration());
            var factory = (HotkeysPropertyEditorFactory)KeyNode(elem).Item.EditorFactory;
            var editor = (HotkeysPropertyEditor)factory.CreatePropertyViewEditor(Guid.Empty);

            Assert.Equal("F1", editor.AcceptEdit(null, new System.Windows.Forms.ComboBox { Text = "F1" }));
            Assert.Throws<ArgumentException>(() => (object)editor.AcceptEdit(null, new System.Windows.Forms.ComboBox { Text = "F99" }));
        }

        /// <summary>
        /// The trend wizard on the selected trend, its dialog confirmed with all three elements, places a date range
        /// selector above the trend (the first place offered), a time selector and a legend, each naming the trend,
        /// and the trend names them.
        /// </summary>
        [Fact]
        public void TheTrendWizardAttachesItsElementsToTheSelectedTrend()
        {
            var trend = new TrendElement { Identification = Guid.NewGuid(), Id = ++s_nId, InstanceName = "Trend1", Selected = true };
            trend.SetRect(100, 100, 400, 200);
            var view = (CompoundVisualEditor)Open(out _, trend);
            try
            {
                var editor = (VisualEditor)view.VisualEditor;
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    var dialog = System.Windows.Forms.Application.OpenForms.OfType<PELTELOR.ElreVia.VisualEditor.Wizards.Trend.TrendWizardView>().FirstOrDefault();
                    if (dialog == null)
                        return;
                    timer.Stop();
                    foreach (var box in Controls(dialog).OfType<System.Windows.Forms.CheckBox>())
                        box.Checked = true;
                    ((System.Windows.Forms.Button)dialog.AcceptButton).PerformClick();
                };
                timer.Start();

                Commands.ExecuteCommand(new Guid("{543524B5-7950-4C6F-9589-E5913AE3D403}"), new string[0]);
                timer.Dispose();

                var elems = editor.CurrentVisualElemList.Cast<IVisualElem>().ToArray();
                Assert.Equal(new[] { "VisuFbElemTrend", "VisuFbElemDateRangeSelector", "VisuFbElemTimeSelector", "VisuFbElemLegendDisplayer" }, elems.Select(e => e.TypeName));
                Assert.All(elems.Skip(1), e => Assert.Equal("Trend1", e.GetVisualElemMember("m_sAttachedElementInstanceName").Value));
                Assert.Equal(elems[1].InstanceName, elems[0].GetVisualElemMember("m_AttachedElementInstances.m_sDateRangeSelectorInstanceName").Value);
                var r = System.Drawing.Rectangle.Empty;
                elems[1].GetRect(ref r, true, true);
                Assert.Equal(new System.Drawing.Rectangle(100, 54, 400, 45), r);
            }
            finally
            {
                Close(view);
            }
        }

        /// <summary>
        /// The frame's login command logs in to the visualisation's application: the open editor goes online (its online
        /// renderer logs in); the logout command takes it offline again.
        /// </summary>
        [Fact]
        public void TheEditorGoesOnlineAtLoginAndOfflineAtLogout()
        {
            var view = (CompoundVisualEditor)Open(out VisualObject visu, Rectangle(10, 10, 40, 20));
            try
            {
                var editor = (VisualEditor)view.VisualEditor;
                Commands.ExecuteCommand(new Guid("{5b3f0d72-9c41-4e8a-b6d2-17e8a4c39f05}"), new string[0]);
                Assert.True(editor.IsOnline());
                Assert.Equal(visu.MetaObject.ParentObjectGuid, view.OnlineState.OnlineApplication);

                Commands.ExecuteCommand(new Guid("{a7c2e815-4f6b-4d39-8e01-6b5d9f2c7a48}"), new string[0]);
                Assert.False(editor.IsOnline());
            }
            finally
            {
                Close(view);
            }
        }

        private static System.Collections.Generic.IEnumerable<System.Windows.Forms.Control> Controls(System.Windows.Forms.Control control)
        {
            foreach (System.Windows.Forms.Control child in control.Controls)
            {
                yield return child;
                foreach (System.Windows.Forms.Control grandChild in Controls(child))
                    yield return grandChild;
            }
        }

        /// <summary>The platform's command manager, which runs the registered commands as the frame's menus do.</summary>
        private static _3S.ElreVia.Core.CommandManager Commands => (_3S.ElreVia.Core.CommandManager)CorePlatform.Get<_3S.ElreVia.Core.IEngine>().CommandManager;

        private static PViews.Frame Frame => (PViews.Frame)PELTELOR.ElreVia.Core.SystemInstances.Engine.Frame;

        private static int s_nId;

        // The key node below the element's keyboard node, the last of its property nodes.
        private static PELTELOR.ElreVia.PropertyView.IPropertyViewNode KeyNode(IVisualElem elem)
        {
            var root = elem.GetPropertyRootNode();
            return root.GetChild(root.ChildCount - 1).GetChild(0);
        }

        internal static RectangleElement Rectangle(int x, int y, int nWidth, int nHeight)
        {
            // each with its own number in the visualisation, as the editor gives it when it adds an element
            var elem = new RectangleElement { Identification = Guid.NewGuid(), Id = ++s_nId };
            elem.SetRect(x, y, nWidth, nHeight);
            return elem;
        }

        /// <summary>As the frame closes an editor's window: the editor is closed and its controls let go (they leave the platform's events).</summary>
        internal static void Close(PViews.IEditorView view)
        {
            Frame.CloseEditor(view);
            view.Control.Dispose();
        }

        /// <summary>
        /// A visualisation with the elements below an application (the project's, in the platform's second namespace
        /// too), opened as the frame opens it: through the editor view factory that accepts it, the editor in front.
        /// </summary>
        internal static PViews.IEditorView Open(out VisualObject visu, params IVisualElem[] elems)
        {
            var project = CorePlatform.CreateProject();
            ((PELTELOR.ElreVia.Core.ProjectManager)PELTELOR.ElreVia.VisualObject.APEnvironment.Engine.Projects).Add(new PELTELOR.ElreVia.Core.Project.Project(project.Handle, "Plant" + project.Handle), true);
            var om = new PObjects.ObjectManager();
            om.AddObject(project.Handle, Guid.Empty, project.ActiveApplication, new PELTELOR.ElreVia.ApplicationObject.ApplicationObject(), "Application");
            visu = new VisualObject();
            foreach (IVisualElem elem in elems)
                visu.VisualElemList.Add(elem);
            var mo = om.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), visu, "Visu");
            var manager = _3S.ElreVia.Core.Components.ComponentManager.Singleton;
            var factory = manager.PlugInCache.GetTypesFast(typeof(PViews.IModelessEditorViewFactory).FullName)
                .Select(g => manager.CreateInstance<PViews.IModelessEditorViewFactory>(g))
                .First(f => f.AcceptsObjectType(typeof(VisualObject), new Type[0]));
            var view = Frame.OpenEditor(factory, project.Handle, mo.ObjectGuid);
            view.Control.CreateControl();
            return view;
        }
    }
}
