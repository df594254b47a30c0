// Stand-in for the host platform: the refactoring service; it tells before a refactoring is performed
// and after it was committed or aborted.
using System;

namespace _3S.ElreVia.Refactoring
{
    public interface IRefactoringService
    {
        event EventHandler<RefactoringExecutionEventArgs> RefactoringPerforming;

        event EventHandler<RefactoringCommittedEventArgs> RefactoringCommitted;

        event EventHandler<RefactoringAbortedEventArgs> RefactoringAborted;
    }
}
