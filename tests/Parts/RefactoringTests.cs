using System;
using System.Collections.Generic;
using System.Linq;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Commands;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Refactoring;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.Refactoring;
using PELTELOR.ElreVia.TextDocument;
using Xunit;

namespace Tests.Parts
{
    [Collection("VisualStyles")]
    public class RefactoringTests
    {
        private static readonly LanguageModelManager s_lm = new LanguageModelManager();
        private readonly RefactoringHelper _helper = new RefactoringHelper();
        private readonly Guid _scale = Guid.NewGuid();
        private readonly Guid _prg = Guid.NewGuid();
        private readonly TextDocument _scaleDecl;
        private readonly TextDocument _scaleImpl;
        private readonly TextDocument _prgImpl;

        public RefactoringTests()
        {
            VisualStylesHost.Start();
            ComponentManager.Singleton.RegisterAssembly(typeof(RefactoringHelper).Assembly);
            _scaleDecl = Document(1, "FUNCTION_BLOCK Scale", "VAR_INPUT", "    rIn : REAL; // raw value", "    rFactor : REAL := 1.0;", "END_VAR", "VAR_OUTPUT", "    rOut : REAL;", "END_VAR");
            _scaleImpl = Document(100, "rOut := rIn * rFactor; (* scaled *)");
            _prgImpl = Document(200, "fbScale(rIn := 3, rFactor := 2.5, rOut => rResult);", "rResult := rResult + 1;");
            Compile();
        }

        private static TextDocument Document(long lFirstId, params string[] lines)
        {
            TextDocument document = new TextDocument();
            for (int i = 0; i < lines.Length; i++)
            {
                document.AppendEmptyLine(lFirstId + i);
                document.Insert(document.Length - 1, lines[i]);
            }
            return document;
        }

        private void Compile()
        {
            s_lm.Compile(_scale, _scaleDecl, _scaleImpl);
            s_lm.Compile(_prg, Document(300, "PROGRAM PLC_PRG", "VAR", "    fbScale : Scale;", "    rResult : REAL;", "END_VAR"), _prgImpl);
        }

        /// <summary>Hands the references in a document to the helper, last first, as the refactoring service does.</summary>
        private bool Perform(IEnumerable<ICrossReferenceNode> nodes, IRefactoringOperation operation, Guid objectGuid, ITextDocument document)
        {
            List<ICrossReferenceNode> inDocument = nodes.Where(n => n.AccessInfo.Position.ObjectGuid == objectGuid && document.FindLineById(n.Position) >= 0)
                .OrderByDescending(n => document.FindLineById(n.Position)).ThenByDescending(n => n.PositionOffset).ToList();
            return _helper.PerformStandardOperationForTextDocument(null, _helper.CreateCrossRefCollection(inDocument, operation), objectGuid, document);
        }

        [Fact]
        public void RenameChangesTheDeclarationTheUsesAndTheCallsOnly()
        {
            IList<ICrossReferenceNode> nodes = s_lm.FindReferences(_scale, "rFactor");
            RenameVariableOperation rename = new RenameVariableOperation(s_lm.GetPrecompileContextOfSignature(null).GetSignature(_scale), "rFactor", "rGain");
            Assert.True(Perform(nodes, rename, _scale, _scaleDecl));
            Assert.True(Perform(nodes, rename, _scale, _scaleImpl));
            Assert.True(Perform(nodes, rename, _prg, _prgImpl));

            Assert.Equal("    rGain : REAL := 1.0;", _scaleDecl.GetLineText(3));
            Assert.Equal("rOut := rIn * rGain; (* scaled *)", _scaleImpl.GetLineText(0));
            Assert.Equal("fbScale(rIn := 3, rGain := 2.5, rOut => rResult);", _prgImpl.GetLineText(0));
        }

        [Fact]
        public void ReplaceTextLeavesAPositionWhoseTextDiffers()
        {
            ICrossReferenceNode node = s_lm.FindReferences(_scale, "rFactor").Single(n => n.Position == 100);
            _scaleImpl.Insert(0, "  ");
            Assert.False(_helper.ReplaceText("rFactor", "rGain", _scaleImpl, node));
            Assert.Equal("  rOut := rIn * rFactor; (* scaled *)", _scaleImpl.GetLineText(0));
        }

        [Fact]
        public void RemovingAParameterDropsItFromTheCallAndMarksItsUse()
        {
            IList<ICrossReferenceNode> nodes = s_lm.FindReferences(_scale, "rFactor");
            RemoveVariableOperation remove = new RemoveVariableOperation(nodes[0].Variable);
            Assert.True(Perform(nodes, remove, _prg, _prgImpl));
            Assert.True(Perform(nodes, remove, _scale, _scaleImpl));

            Assert.Equal("fbScale(rIn := 3, rOut => rResult);", _prgImpl.GetLineText(0));
            Assert.Equal("rOut := rIn * _REFACTOR_; (* scaled *)", _scaleImpl.GetLineText(0));
        }

        [Fact]
        public void AddingAParameterPutsItAfterThePrecedingOneInTheCall()
        {
            _scaleDecl.Insert(_scaleDecl.GetLineEndOffset(3), "\n    rOffset : REAL;");
            s_lm.Compile(_scale, _scaleDecl, _scaleImpl);
            ISignature signature = s_lm.GetPrecompileContextOfSignature(null).GetSignature(_scale);
            AddVariableOperation add = new AddVariableOperation(signature, 2, "rOffset := 0");
            Assert.True(Perform(s_lm.FindReferences(_scale, "Scale"), add, _prg, _prgImpl));

            Assert.Equal("fbScale(rIn := 3, rFactor := 2.5, rOffset := 0, rOut => rResult);", _prgImpl.GetLineText(0));
        }

        [Fact]
        public void ReorderingSwapsTheParametersOfTheCall()
        {
            ISignature signature = s_lm.GetPrecompileContextOfSignature(null).GetSignature(_scale);
            ReorderVariablesOperation reorder = new ReorderVariablesOperation(signature, new[] { signature["rFactor"], signature["rIn"], signature["rOut"] });
            Assert.True(Perform(s_lm.FindReferences(_scale, "Scale"), reorder, _prg, _prgImpl));

            Assert.Equal("fbScale(rFactor := 2.5, rIn := 3, rOut => rResult);", _prgImpl.GetLineText(0));
            Assert.True(Perform(s_lm.FindReferences(_scale, "Scale"), reorder, _scale, _scaleDecl));
            Assert.Equal(new[] { "    rFactor : REAL := 1.0;", "    rIn : REAL; // raw value" }, new[] { _scaleDecl.GetLineText(2), _scaleDecl.GetLineText(3) });
        }

        private class ContextControl : System.Windows.Forms.TextBox, IRefactoringCommandContext
        {
            public RefactoringContextType GetRefactoringContext(out Guid objectGuid, out string stName)
            {
                objectGuid = Guid.Empty;
                stName = Text;
                return RefactoringContextType.Variable;
            }
        }

        private class VariableCommand : AbstractRefactoringCommand
        {
            public override string Name => "Rename";
            public override string Description => Name;
            public override string[] CreateBatchArguments() => new string[0];
            public override System.Drawing.Icon SmallIcon => null;
            protected override bool ContextIsGoodForOperation(RefactoringContextType contextType, Guid objectGuid, string stName) => contextType == RefactoringContextType.Variable && stName.Length > 0;
            public override string[] BatchCommand => new string[0];
            public override void ExecuteBatch(string[] arguments) { }
        }

        [Fact]
        public void ARefactoringCommandIsEnabledOnAFittingContextWhileNothingIsOnline()
        {
            VariableCommand command = new VariableCommand();
            using (System.Windows.Forms.Form form = new System.Windows.Forms.Form())
            {
                ContextControl context = new ContextControl { Text = "rFactor" };
                form.Controls.Add(context);
                form.Show();
                form.Activate();
                context.Focus();
                System.Windows.Forms.Application.DoEvents();
                Assert.Equal(RefactoringCommandCategory.TYPEGUID, command.Category);
                Assert.True(command.Enabled);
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
        public void AConcurrentChangeOfTheSourceProjectIsWarnedOnce()
        {
            ObjectManager objectManager = new ObjectManager();
            ComponentManager.Singleton.AddSystemInstance("PELTELOR.ElreVia.Core.Objects.IObjectManager", objectManager);
            using (new SourceProjectLock(1))
            {
                objectManager.RaiseRenaming(2, Guid.NewGuid(), "Other");
                Assert.Empty(VisualStylesHost.Messages.Infos);
                objectManager.RaiseRenaming(1, _scale, "Scale2");
                objectManager.RaiseRemoving(1, _prg);
            }
            objectManager.RaiseRemoving(1, _prg);
            Assert.Single(VisualStylesHost.Messages.Infos);
        }

        [Fact]
        public void TheRefactoringCategoryIsFoundByItsTypeGuid()
        {
            ICommandCategory category = (ICommandCategory)ComponentManager.Singleton.CreateInstance(new Guid("{B0461969-9735-498F-B05D-4520385BEDE5}"));
            Assert.Equal("Command refactoring category name", category.Text);
        }
    }
}
