/*
 * Checks which refactoring supporter the helper finds for visualisation objects, per refactoring
 * operation and object type.
 */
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
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel, which keeps this apart from other
    /// tests in the VisualStyles collection that share the component manager.
    /// </summary>
    [Collection("VisualStyles")]
    public class VisuRefactoringTests
    {
        private readonly RefactoringHelper _helper = new RefactoringHelper();

        /// <summary>
        /// Runs before each test, as xUnit builds one instance per test.
        /// </summary>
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
            // Each lookup reports success through its return value and hands back the supporter
            // through the out argument.
            Assert.True(_helper.FindExternalRefactoringSupporterFor(typeof(RenameVariableOperation), typeof(VisualObject), null, out rename));
            Assert.True(_helper.FindExternalRefactoringSupporterFor(typeof(RemoveVariableOperation), typeof(VisualObject), null, out remove));
            Assert.True(_helper.FindExternalRefactoringSupporterFor(typeof(RenameVariableOperation), typeof(VisualManagerObject), null, out manager));

            Assert.IsType<VisualObjectRefactoringSupport>(rename);
            Assert.IsType<VisualObjectGenericRefactoringSupport>(remove);
            Assert.IsType<VisualManagerObjectRefactoringSupport>(manager);
            // Passing a type array with object as the third argument makes the lookup find no
            // supporter for the same operation and type.
            Assert.False(_helper.FindExternalRefactoringSupporterFor(typeof(RenameVariableOperation), typeof(VisualObject), new[] { typeof(object) }, out _));
        }
    }
}
