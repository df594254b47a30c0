// Stand-in for the host platform: the arguments of the refactoring service's events; each carries
// the batch of operations.
using System;

namespace _3S.ElreVia.Refactoring
{
    public class RefactoringExecutionEventArgs : EventArgs
    {
        public RefactoringExecutionEventArgs(IMultiRefactoringOperation operation)
        {
            Operation = operation;
        }

        public IMultiRefactoringOperation Operation { get; }
    }

    public class RefactoringCommittedEventArgs : EventArgs
    {
        public RefactoringCommittedEventArgs(IMultiRefactoringOperation operation)
        {
            Operation = operation;
        }

        public IMultiRefactoringOperation Operation { get; }
    }

    public class RefactoringAbortedEventArgs : EventArgs
    {
        public RefactoringAbortedEventArgs(IMultiRefactoringOperation operation)
        {
            Operation = operation;
        }

        public IMultiRefactoringOperation Operation { get; }
    }
}
