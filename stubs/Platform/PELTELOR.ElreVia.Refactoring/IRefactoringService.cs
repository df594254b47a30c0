// Stand-in for the host platform: the refactoring service; it hands on the text helper that performs the
// standard operations, and tells before it performs one.
using System;
using PELTELOR.ElreVia.Core.Refactoring;

namespace PELTELOR.ElreVia.Refactoring
{
    public interface IRefactoringService
    {
        IRefactoringHelper Helper { get; }

        /// <summary>Makes the operations a refactoring is asked to perform.</summary>
        IRefactoringFactories Factories { get; }

        event EventHandler<RefactoringExecutionEventArgs> RefactoringPerforming;
    }
}
