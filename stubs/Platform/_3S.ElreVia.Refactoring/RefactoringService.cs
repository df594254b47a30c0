// Stand-in for the host platform: the refactoring service the parts listen to. The stand-in performs no
// refactoring of its own, so it holds its listeners and raises nothing.
using System;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Refactoring
{
    [TypeGuid("{b192e7a9-6e3e-430c-8047-56c3a724ed90}")]
    [SystemInterface("_3S.ElreVia.Refactoring.IRefactoringService")]
    public class RefactoringService : IRefactoringService
    {
        public event EventHandler<RefactoringExecutionEventArgs> RefactoringPerforming;

        public event EventHandler<RefactoringCommittedEventArgs> RefactoringCommitted;

        public event EventHandler<RefactoringAbortedEventArgs> RefactoringAborted;
    }
}
