using System;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualElemRepository;
using Xunit;

namespace Tests.Parts
{
    public class VisualElementsTests : IDisposable
    {
        public void Dispose() => CorePlatform.CloseAll();

        /// <summary>
        /// The localized property names service, a system instance of the element plug-in, reads a
        /// name from the texts of its library in the program's language; a text the library lacks
        /// gives null.
        /// </summary>
        [Fact]
        public void LocalizedPropertiesGiveTheLibrarysTextInTheProgramsLanguage()
        {
            var names = CorePlatform.Get<LocalizedProperties>();
            string stLanguage = PELTELOR.ElreVia.Core.Components.ComponentManager.Singleton.EffectiveCulture.TwoLetterISOLanguageName;
            VisualizationTextsLocalization.AddText("TestVisuElems, 1.0.0.0 (Test)", "TextId_Color", stLanguage, "Colour of the frame");

            Assert.Equal("Colour of the frame", names.GetLocalizedName("TestVisuElems, 1.0.0.0 (Test)", "TextId_Color"));
            Assert.Null(names.GetLocalizedName("TestVisuElems, 1.0.0.0 (Test)", "TextId_Unknown"));
        }

        /// <summary>
        /// The font property's editor stores a font as the list the configuration holds (name, size,
        /// style flags, a zero byte, the ARGB color as uint) and reads the font back from it.
        /// </summary>
        [Fact]
        public void FontPropertyIsStoredAsListAndReadBack()
        {
            var font = new FontDescription("Arial", 12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Red, PELTELOR.ElreVia.VisualPaintCommands.FontStyleFlags.FS_NORMAL);

            var list = FontArrayListHelper.CreateArrayListFont(font);
            var back = FontArrayListHelper.CreateFontDescription(list);

            Assert.Equal(new object[] { "Arial", 12f, (uint)PELTELOR.ElreVia.VisualPaintCommands.FontStyleFlags.FS_BOLD, (byte)0, 0xFFFF0000u }, list.ToArray());
            Assert.Equal(("Arial", 12f, System.Drawing.FontStyle.Bold), (back.Name, back.Size, back.Style));
            Assert.Equal(System.Drawing.Color.Red.ToArgb(), ((System.Drawing.Color)back.Color).ToArgb());
        }
    

        /// <summary>
        /// The execute-command input action's table shows one row per command of the list, in its
        /// order, under the plug-in's column titles; a changed parameter is reported once.
        /// </summary>
        [Fact]
        public void ExecuteCommandTableShowsTheCommandListAndReportsAChangedParameter()
        {
            var list = new ExecuteCommandList();
            list.Add(new ExecuteCommandItem { Command = "OPENFILE", Parameter1 = "a.txt" });
            list.Add(new ExecuteCommandItem { Command = "PRINT", Parameter1 = "x", Parameter2 = "y" });
            var model = new ExecuteCommandModel();
            int nChanges = 0;
            model.CommandValueChanged += (sender, e) => nChanges++;

            model.Load(list);
            model.Sentinel.GetChild(1).SetValue(2, "z");
            model.Sentinel.GetChild(1).SetValue(2, "z");

            Assert.Equal(new[] { "Command", "First parameter", "Second parameter" }, System.Linq.Enumerable.Select(model.UnderlyingModel.Columns, c => c.Text));
            Assert.Equal(2, model.Sentinel.ChildCount);
            Assert.Equal(("OPENFILE", "a.txt", ""), ((string)model.Sentinel.GetChild(0).GetValue(0), (string)model.Sentinel.GetChild(0).GetValue(1), (string)model.Sentinel.GetChild(0).GetValue(2)));
            Assert.Equal("z", ((ExecuteCommandNode)model.Sentinel.GetChild(1)).Param2);
            Assert.Equal(1, nChanges);
        }

        /// <summary>A copy of a command list, as an element's copy makes it, keeps its own commands: adding to one or removing from the other leaves each as it was.</summary>
        [Fact]
        public void CopiedCommandListKeepsItsOwnCommands()
        {
            var list = new ExecuteCommandList();
            list.Add(new ExecuteCommandItem { Command = "PRINT" });
            var copy = (ExecuteCommandList)list.Clone();

            copy.Add(new ExecuteCommandItem { Command = "OPENFILE" });
            list.RemoveItem(0);

            Assert.Equal(0, list.Count);
            Assert.Equal(new[] { "PRINT", "OPENFILE" }, new[] { copy[0].Command, copy[1].Command });
        }

        /// <summary>
        /// The code generation's library identifiers, for the compiler the environment has
        /// (namespaces handled from 3.2.1.20 on): the element library's names carry its namespace,
        /// the trace's that of its own library; the standard library's function does not.
        /// </summary>
        [Fact]
        public void LibraryIdentifiersCarryTheLibrarysNamespace()
        {
            CorePlatform.Get<PELTELOR.ElreVia.Core.LanguageModel.ICompilerVersionManager6>();
            var idents = LibraryIdentifiersFactory.CreateLibraryIdentifiers(null);

            Assert.Equal("VisuElems.g_VisuManager", idents.VisuManagerInst);
            Assert.Equal("VisuElems._VISUELEMBASE_VERSION_LARGEROREQUAL_3_5_4_0_", idents.VersionIdentifiers.VisuElemBase_3_5_4_0);
            Assert.Equal("VisuElemTrace.VisuFbElemTrace", idents.TraceIdentifiers.VisuFbElemTrace);
            Assert.Equal("CONCAT", idents.StandardConcat);
        }

        /// <summary>
        /// A compiler before 3.2.1.20 knows no library namespaces: the identifiers are the plain
        /// names, and their users are told that the identifiers changed.
        /// </summary>
        [Fact]
        public void BeforeNamespacesTheLibraryIdentifiersArePlainAndTheirChangeIsTold()
        {
            CorePlatform.Get<PELTELOR.ElreVia.Core.LanguageModel.ICompilerVersionManager6>();
            var mgr = (PELTELOR.ElreVia.Core.LanguageModel.CompilerVersionManager)new PELTELOR.ElreVia.VisualEditor.DependencyBag().CompilerVersionMgrProvider.Value;
            Version version = mgr.Version;
            int nChanges = 0;
            EventHandler handler = (sender, e) => nChanges++;
            LibraryIdentifiersFactory.CreateLibraryIdentifiers(null);
            LibraryIdentifiersFactory.LibraryIdentifersChanged += handler;
            try
            {
                mgr.Version = new Version(3, 2, 1, 0);
                var idents = LibraryIdentifiersFactory.CreateLibraryIdentifiers(null);

                Assert.Equal(("g_VisuManager", "VisuFbElemTrace"), (idents.VisuManagerInst, idents.TraceIdentifiers.VisuFbElemTrace));
                Assert.Equal(1, nChanges);
            }
            finally
            {
                LibraryIdentifiersFactory.LibraryIdentifersChanged -= handler;
                mgr.Version = version;
                LibraryIdentifiersFactory.CreateLibraryIdentifiers(null);
            }
        }

        /// <summary>
        /// The change-visualisation input action, made by its factory as the input configuration
        /// finds it by its type guid: to a named visualisation it writes the visualisation manager's
        /// call, guarded by a warning when no such visualisation exists; to the next one, the call
        /// for the next.
        /// </summary>
        [Fact]
        public void ChangeVisuInputActionWritesTheVisuManagersCall()
        {
            CorePlatform.Get<PELTELOR.ElreVia.Core.LanguageModel.ICompilerVersionManager6>();
            // another program's tests (the styles editor) may have made their own PELTELOR component
            // manager, whose profile lacks this plug-in
            PELTELOR.ElreVia.Core.Components.ComponentManager.Singleton.RegisterAssembly(typeof(ChangeVisuInputActionFactory).Assembly);
            var factory = (ChangeVisuInputActionFactory)PELTELOR.ElreVia.Core.Components.ComponentManager.Singleton.CreateInstance(new Guid("{63A2CC67-9085-41BD-BF46-97F0908EFD56}"));
            factory.Type = ChangeType.Assignment;
            factory.Assign = "Main";
            var data = new PELTELOR.ElreVia.VisualObject.CodeGeneration.InputActionCodeGenerationDataBase(7, null);

            string stCode = factory.CreateInputAction().GenerateSTCode(data);
            factory.Type = ChangeType.Next;
            string stNext = factory.CreateInputAction().GenerateSTCode(data);

            Assert.StartsWith("{implicit on}\r\n{IF NOT defined(pou:Main__vis)}\r\n{warning 'Visualization Main does not exist' show_compile}", stCode);
            Assert.EndsWith("VisuElems.g_VisuManager.SetMainVisu(pClientData, 'Main');\r\n{implicit off}\r\n", stCode);
            Assert.Equal("{implicit on}\r\nVisuElems.g_VisuManager.NextMainVisu(pClientData);\r\n{implicit off}\r\n", stNext);
        }

        /// <summary>
        /// The image pool editor factory, as the visual editor's dependency bag injects it by its
        /// type guid, makes the image ID editor for the primary project once and hands out that one.
        /// </summary>
        [Fact]
        public void ImagePoolEditorFactoryFromTheEditorsBagMakesOneEditor()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            CorePlatform.CreateProject();
            // another program's tests (the styles editor) may have made their own PELTELOR component
            // manager, whose profile lacks this plug-in
            PELTELOR.ElreVia.Core.Components.ComponentManager.Singleton.RegisterAssembly(typeof(InputAssistantImagePoolEditorFactory).Assembly);

            var factory = Assert.IsType<InputAssistantImagePoolEditorFactory>(new PELTELOR.ElreVia.VisualEditor.DependencyBag().InputAssistantImagePoolEditorFactoryProvider.Create());
            var editor = factory.CreatePropertyViewEditor(Guid.NewGuid());

            Assert.IsType<InputAssistantImagePoolTreeTableViewEditor>(editor);
            Assert.Same(editor, factory.CreatePropertyViewEditor(Guid.NewGuid()));
        }
    }
}
