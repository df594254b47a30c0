using System;
using System.Linq;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Refactoring;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.Refactoring;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.VisualObject.Refactoring;
using Xunit;

namespace Tests.Parts
{
    [Collection("VisualStyles")]
    public class VisuRefactoringTests
    {
        private readonly RefactoringHelper _helper = new RefactoringHelper();

        public VisuRefactoringTests()
        {
            CorePlatform.CreateProject();
            // where the style editor's tests ran first, the PELTELOR component manager is their own, not joined
            ComponentManager.Singleton.RegisterAssembly(typeof(RefactoringHelper).Assembly);
            ComponentManager.Singleton.RegisterAssembly(typeof(VisualObject).Assembly);
        }

        [Fact]
        public void TheRefactoringFindsTheVisualisationsSupportersByOperation()
        {
            ISupportExternalRefactoring rename, remove, manager;
            Assert.True(_helper.FindExternalRefactoringSupporterFor(typeof(RenameVariableOperation), typeof(VisualObject), null, out rename));
            Assert.True(_helper.FindExternalRefactoringSupporterFor(typeof(RemoveVariableOperation), typeof(VisualObject), null, out remove));
            Assert.True(_helper.FindExternalRefactoringSupporterFor(typeof(RenameVariableOperation), typeof(VisualManagerObject), null, out manager));

            Assert.IsType<VisualObjectRefactoringSupport>(rename);
            Assert.IsType<VisualObjectGenericRefactoringSupport>(remove);
            Assert.IsType<VisualManagerObjectRefactoringSupport>(manager);
            Assert.False(_helper.FindExternalRefactoringSupporterFor(typeof(RenameVariableOperation), typeof(VisualObject), new[] { typeof(object) }, out _));
        }

        [Fact]
        public void CrossReferencesAreSplitByTheirPosition()
        {
            ICrossReferenceService2 service = CorePlatform.Get<ICrossReferenceService4>();
            Guid visu = Guid.NewGuid();
            ICrossReferenceNode Node(long lPosition, short sOffset) =>
                service.CreateNode("xStart", service.CreateAccessInfo(service.CreateSourcePosition(1, visu, lPosition, sOffset, 6), AccessFlag.Used, Guid.Empty, visu), null, null, CrossRefSearchType.Virtual, CrossRefOccurence.Declaration, CrossReferenceMatchType.Simple);
            IRefactoringOperation rename = new RenameVariableOperation(null, "xStart", "xGo");

            var split = _helper.CreateCrossRefCollection(new[] { Node(7, 0), Node(7, 4), Node(9, 0) }, rename).SplitByPositionId();

            Assert.Equal(new long[] { 7, 9 }, split.Keys.OrderBy(k => k));
            Assert.Equal(2, split[7].Count());
            Assert.Same(rename, split[9][split[9].Single()]);
        }
    }
}
