/*
 * Tests the refactoring commands (rename, remove, add and reorder of a parameter) against the
 * function block Scale and the program PLC_PRG, which calls it with named arguments. The
 * constructor creates a project for each test, registers the refactoring assembly, makes that
 * project the engine's primary one, and keeps the text documents of both POUs. Tests run commands
 * by guid with string arguments and then read lines back from those documents, so the commands
 * must edit these same document instances. Other tests focus Windows Forms controls or open an
 * editor to drive command enabling, and Dispose closes everything afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Commands;
using PELTELOR.ElreVia.Core.ComponentModel;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Refactoring;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.Refactoring;
using PELTELOR.ElreVia.POUObject;
using PELTELOR.ElreVia.STObject;
using PELTELOR.ElreVia.TextDocument;
using PELTELOR.ElreVia.VarDeclObject;
using Xunit;

namespace Tests.Parts
{
    /// <summary>
    /// xUnit does not run tests of one collection in parallel. This class shares
    /// VisualStylesHost.Messages with the other tests of the collection and swaps the message
    /// service.
    /// </summary>
    [Collection("VisualStyles")]
    public class RefactoringTests : IDisposable
    {
        public void Dispose() => CorePlatform.CloseAll();

        /// <summary>
        /// Command guids used both to run and to look up each refactoring command.
        /// </summary>
        private static readonly Guid RENAME = new Guid("{3E7A1C52-94D0-4B6F-8E21-6A0C5D9B7F13}");
        private static readonly Guid REMOVE = new Guid("{8B4D2F61-0C3E-4A97-B5D8-2E1F6C7A9043}");
        private static readonly Guid ADD = new Guid("{D16C9E84-5A2B-4F70-93E6-7B0A4C1D8F25}");
        private static readonly Guid REORDER = new Guid("{61F0B3D7-2C85-4E1A-A947-5D3E8B2C0A76}");
        /// <summary>
        /// Used for direct ReplaceText calls, outside any command.
        /// </summary>
        private readonly RefactoringHelper _helper = new RefactoringHelper();
        /// <summary>
        /// New guids in each instance keep each test's objects apart.
        /// </summary>
        private readonly Guid _scale = Guid.NewGuid();
        private readonly Guid _prg = Guid.NewGuid();
        private readonly int _nProject;
        private readonly ITextDocument _scaleDecl;
        private readonly ITextDocument _scaleImpl;
        private readonly ITextDocument _prgImpl;

        /// <summary>A project of the started platform with the function block Scale and the program calling it.</summary>
        public RefactoringTests()
        {
            _nProject = CorePlatform.CreateProject().Handle;
            // where the style editor's tests ran first, the PELTELOR component manager and engine are their own, not joined
            ComponentManager.Singleton.RegisterAssembly(typeof(RefactoringHelper).Assembly);
            IEngine10 engine = Get<IEngine10>();
            // Adds the project when the engine's primary project is another one; if there is none,
            // ?. gives null, which never equals the handle, so the project is added too.
            if (engine.Projects.PrimaryProject?.Handle != _nProject)
                ((ProjectManager)engine.Projects).Add(new PELTELOR.ElreVia.Core.Project.Project(_nProject, "Refactoring"), true);
            POUObject scale = new POUObject("FUNCTION_BLOCK Scale\nVAR_INPUT\n    rIn : REAL; // raw value\n    rFactor : REAL := 1.0;\nEND_VAR\nVAR_OUTPUT\n    rOut : REAL;\nEND_VAR", "rOut := rIn * rFactor; (* scaled *)");
            POUObject prg = new POUObject("PROGRAM PLC_PRG\nVAR\n    fbScale : Scale;\n    rResult : REAL;\nEND_VAR", "fbScale(rIn := 3, rFactor := 2.5, rOut => rResult);\nrResult := rResult + 1;");
            // An empty parent guid puts the POU at the top of the project.
            new ObjectManager().AddObject(_nProject, Guid.Empty, _scale, scale, "Scale");
            new ObjectManager().AddObject(_nProject, Guid.Empty, _prg, prg, "PLC_PRG");
            _scaleDecl = ((ITextVarDeclObject)scale.Interface).TextDocument;
            _scaleImpl = ((ISTImplementationObject)scale.Implementation).TextDocument;
            _prgImpl = ((ISTImplementationObject)prg.Implementation).TextDocument;
        }

        /// <summary>A service through the platform's injection, as the plug-ins get theirs.</summary>
        private static T Get<T>()
        {
            // Fills a throwaway injectable with a shared single-instance provider and returns its
            // value, the same instance the plug-ins get.
            Injected<T> bag = new Injected<T>();
            ComponentModel.Singleton.InjectDependencies(bag, bag.GetType());
            return bag.Provider.Value;
        }

        private sealed class Injected<T> : IDependencyInjectable
        {
            [InjectSingleInstance(Shared = true)]
            public ISharedSingleInstanceProvider<T> Provider { get; private set; }

            public void InjectionComplete() { }
        }

        /// <summary>Runs a command as the frame's menu and the scripts do.</summary>
        private static void Execute(Guid command, params string[] arguments) => ((_3S.ElreVia.Core.ICommandManager2)CorePlatform.Get<_3S.ElreVia.Core.ICommandManager>()).ExecuteCommand(command, arguments);

        [Fact]
        public void RenameChangesTheDeclarationTheUsesAndTheCallsOnly()
        {
            // The arguments are the POU's guid, the old name and the new name.
            Execute(RENAME, _scale.ToString(), "rFactor", "rGain");

            Assert.Equal("    rGain : REAL := 1.0;", _scaleDecl.GetLineText(3));
            // The comment "(* scaled *)" stays as it is; only the identifier changes.
            Assert.Equal("rOut := rIn * rGain; (* scaled *)", _scaleImpl.GetLineText(0));
            // The named argument in the caller is renamed too, while rIn and rOut stay as they
            // are.
            Assert.Equal("fbScale(rIn := 3, rGain := 2.5, rOut => rResult);", _prgImpl.GetLineText(0));
        }

        [Fact]
        public void ReplaceTextLeavesAPositionWhoseTextDiffers()
        {
            ICrossReferenceNode node = Get<ICrossReferenceService4>().FindReferences(_scale, "rFactor").Single(n => n.Position == _scaleImpl.GetLineId(0));
            // The two spaces shift the text, so the text at the node's stored position no longer
            // reads rFactor.
            _scaleImpl.Insert(0, "  ");
            // ReplaceText refuses and leaves the line untouched.
            Assert.False(_helper.ReplaceText("rFactor", "rGain", _scaleImpl, node));
            Assert.Equal("  rOut := rIn * rFactor; (* scaled *)", _scaleImpl.GetLineText(0));
        }

        /// <summary>A position without length names the word around its offset, on any line of the document: that word is replaced.</summary>
        [Fact]
        public void ReplaceTextWithoutLengthReplacesTheWordAroundTheOffset()
        {
            Assert.True(_helper.ReplaceText("rFactor", "rGain", _scaleDecl, _scaleDecl.GetLineId(3), 7, 0));
            Assert.Equal("    rGain : REAL := 1.0;", _scaleDecl.GetLineText(3));
        }

        /// <summary>A snippet that is the variable alone (as an input action's text) holds the new name after the rename.</summary>
        [Fact]
        public void ReplaceTextInASnippetOfTheVariableAloneGivesTheNewName()
        {
            var snippet = new STSnippetTextDocument("rFactor");
            // Offset 0 with length 7 covers exactly the seven letters of rFactor.
            Assert.True(_helper.ReplaceText("rFactor", "rGain", snippet, snippet.GetLineId(0), 0, 7));
            Assert.Equal("rGain", snippet.Text);
        }

        [Fact]
        public void RemovingAParameterDropsItFromTheCallAndMarksItsUse()
        {
            Execute(REMOVE, _scale.ToString(), "rFactor");

            Assert.Equal("fbScale(rIn := 3, rOut => rResult);", _prgImpl.GetLineText(0));
            // A use of a removed parameter is replaced by the _REFACTOR_ marker instead of being
            // deleted.
            Assert.Equal("rOut := rIn * _REFACTOR_; (* scaled *)", _scaleImpl.GetLineText(0));
        }

        [Fact]
        public void AddingAParameterPutsItAfterThePrecedingOneInTheCall()
        {
            _scaleDecl.Insert(_scaleDecl.GetLineEndOffset(3), "\n    rOffset : REAL;");
            Execute(ADD, _scale.ToString(), "rOffset", "rOffset := 0");

            // The argument follows rFactor, the declaration before it, and comes before the
            // output.
            Assert.Equal("fbScale(rIn := 3, rFactor := 2.5, rOffset := 0, rOut => rResult);", _prgImpl.GetLineText(0));
        }

        [Fact]
        public void ReorderingSwapsTheParametersOfTheCallAndTheDeclarations()
        {
            // The new order is given as the full list of parameter names.
            Execute(REORDER, _scale.ToString(), "rFactor", "rIn", "rOut");

            Assert.Equal("fbScale(rFactor := 2.5, rIn := 3, rOut => rResult);", _prgImpl.GetLineText(0));
            Assert.Equal(new[] { "    rFactor : REAL := 1.0;", "    rIn : REAL; // raw value" }, new[] { _scaleDecl.GetLineText(2), _scaleDecl.GetLineText(3) });
        }

        /// <summary>
        /// Reports its own text as the variable name with an empty object guid; an empty text is
        /// expected to hide the command.
        /// </summary>
        private class ContextControl : System.Windows.Forms.TextBox, IRefactoringCommandContext
        {
            public RefactoringContextType GetRefactoringContext(out Guid objectGuid, out string stName)
            {
                objectGuid = Guid.Empty;
                stName = Text;
                return RefactoringContextType.Variable;
            }
        }

        [Fact]
        public void ARefactoringCommandIsEnabledOnAFittingContextWhileNothingIsOnline()
        {
            _3S.ElreVia.Core.Commands.ICommand command = CorePlatform.Get<_3S.ElreVia.Core.ICommandManager>().GetCommand(RENAME);
            // A shown form is needed so the control can take the focus; DoEvents lets the focus
            // change take effect before Enabled is read.
            using (System.Windows.Forms.Form form = new System.Windows.Forms.Form())
            {
                ContextControl context = new ContextControl { Text = "rFactor" };
                form.Controls.Add(context);
                form.Show();
                form.Activate();
                context.Focus();
                System.Windows.Forms.Application.DoEvents();
                Assert.True(command.Enabled);
                // While an application is online the command is disabled but still visible; the
                // finally block takes it offline again.
                new PELTELOR.ElreVia.Core.Online.OnlineManager().SetApplicationOnline(_prg, true);
                try
                {
                    Assert.False(command.Enabled);
                    Assert.True(command.IsVisible(true));
                }
                finally
                {
                    new PELTELOR.ElreVia.Core.Online.OnlineManager().SetApplicationOnline(_prg, false);
                }
                context.Text = string.Empty;
                Assert.False(command.IsVisible(true));
            }
        }

        [Fact]
        public void AChangeOfTheSourceProjectDuringARefactoringIsWarnedOnce()
        {
            IObjectManager15 objectManager = Get<IObjectManager15>();
            IMessageService messages = SystemInstances.MessageService;
            // Routes messages to the host's collector, emptied first, so the infos raised during
            // the rename can be counted.
            SystemInstances.MessageService = VisualStylesHost.Messages;
            VisualStylesHost.Messages.Infos.Clear();
            // While the refactoring runs, the handler reports two changes to PLC_PRG, a rename and
            // a removal, and a single info is expected for both.
            EventHandler<RefactoringExecutionEventArgs> concurrent = (sender, e) =>
            {
                ((ObjectManager)objectManager).RaiseRenaming(_nProject, _prg, "Main");
                ((ObjectManager)objectManager).RaiseRemoving(_nProject, _prg);
            };
            Get<IRefactoringService>().RefactoringPerforming += concurrent;
            try
            {
                Execute(RENAME, _scale.ToString(), "rFactor", "rGain");
            }
            finally
            {
                // Unsubscribing and restoring the message service in finally keeps later tests
                // unaffected even when the command throws.
                Get<IRefactoringService>().RefactoringPerforming -= concurrent;
                SystemInstances.MessageService = messages;
            }
            Assert.Single(VisualStylesHost.Messages.Infos);
            // The rename still completes despite the warning.
            Assert.Equal("    rGain : REAL := 1.0;", _scaleDecl.GetLineText(3));
        }

        [Fact]
        public void TheFrameFindsTheRefactoringCommandsUnderTheirCategory()
        {
            _3S.ElreVia.Core.CommandManager commands = (_3S.ElreVia.Core.CommandManager)CorePlatform.Get<_3S.ElreVia.Core.ICommandManager>();
            Guid category = new Guid("{B0461969-9735-498F-B05D-4520385BEDE5}");
            // Exactly the four refactoring commands carry the category; both sides are sorted, so
            // they are compared as sets.
            Assert.Equal(new[] { ADD, REMOVE, RENAME, REORDER }.OrderBy(g => g), commands.CommandGuids.Where(g => commands.GetCommand(g)?.Category == category).OrderBy(g => g));
            Assert.Equal("Refactoring", ((ICommandCategory)_3S.ElreVia.Core.Components.ComponentManager.Singleton.CreateInstance(category)).Text);
        }

        /// <summary>The frame opens the POU in the editor of the registered factory that accepts it.</summary>
        private PELTELOR.ElreVia.Core.Views.IEditorView OpenScale()
        {
            // Single requires exactly one registered editor factory to accept POUObject.
            _3S.ElreVia.Core.Components.ComponentManager components = _3S.ElreVia.Core.Components.ComponentManager.Singleton;
            PELTELOR.ElreVia.Core.Views.IModelessEditorViewFactory factory = components.PlugInCache.GetTypesFast(typeof(PELTELOR.ElreVia.Core.Views.IModelessEditorViewFactory).FullName)
                .Select(g => components.CreateInstance<PELTELOR.ElreVia.Core.Views.IModelessEditorViewFactory>(g)).Single(f => f.AcceptsObjectType(typeof(POUObject), new Type[0]));
            return new PELTELOR.ElreVia.Core.Views.Frame().OpenEditor(factory, _nProject, _scale);
        }

        [Fact]
        public void TheVariableAtTheCaretOfAnOpenedPouEditorIsRenamedThere()
        {
            PELTELOR.ElreVia.Core.Views.IEditorView view = OpenScale();
            using (System.Windows.Forms.Form form = new System.Windows.Forms.Form())
            {
                form.Controls.Add(view.Control);
                form.Show();
                // The body box is the one whose text starts with "rOut".
                System.Windows.Forms.TextBox body = view.Control.Controls.OfType<System.Windows.Forms.TextBox>().Single(b => b.Text.StartsWith("rOut"));
                body.Focus();
                // In "rOut := rIn * rFactor" rFactor starts at offset 14, so the caret goes to
                // offset 16, inside the word.
                body.SelectionStart = body.Text.IndexOf("rFactor") + 2;
                System.Windows.Forms.Application.DoEvents();
                Assert.True(CorePlatform.Get<_3S.ElreVia.Core.ICommandManager>().GetCommand(RENAME).Enabled);

                Guid objectGuid;
                string stName;
                ((IRefactoringCommandContext)view).GetRefactoringContext(out objectGuid, out stName);
                // Runs the rename with the context the editor reports for its caret.
                Execute(RENAME, objectGuid.ToString(), stName, "rGain");
                // Raising idle lets the editor bring its text box up to date with the changed
                // document.
                System.Windows.Forms.Application.RaiseIdle(EventArgs.Empty);

                Assert.Equal("rOut := rIn * rGain; (* scaled *)", body.Text);
                Assert.Equal("fbScale(rIn := 3, rGain := 2.5, rOut => rResult);", _prgImpl.GetLineText(0));
            }
        }

        [Fact]
        public void RemovingAVariableOfAnOpenedPouEditorDeletesItsDeclarationLine()
        {
            // The editor is open during the removal and is disposed afterwards.
            using (OpenScale().Control)
                Execute(REMOVE, _scale.ToString(), "rFactor");

            Assert.Equal(new[] { "    rIn : REAL; // raw value", "END_VAR" }, new[] { _scaleDecl.GetLineText(2), _scaleDecl.GetLineText(3) });
            Assert.Equal("fbScale(rIn := 3, rOut => rResult);", _prgImpl.GetLineText(0));
        }
    }
}
