// Stand-in for the host platform: what a dependent-refactorings provider is handed, the operations collected
// so far, to which it adds the ones that follow from them.
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Refactoring;

namespace PELTELOR.ElreVia.LanguageModelUtilities
{
    public class RefactoringCollectDependingRefactoringsEventArgs : EventArgs
    {
        private readonly List<IRefactoringOperation> _operations = new List<IRefactoringOperation>();

        public RefactoringCollectDependingRefactoringsEventArgs(IEnumerable<IRefactoringOperation> operations)
        {
            if (operations != null)
                _operations.AddRange(operations);
        }

        /// <summary>The operations collected so far, those added by the providers included.</summary>
        public IEnumerable<IRefactoringOperation> Operation => _operations;

        public void AddOperation(IRefactoringOperation operation)
        {
            _operations.Add(operation);
        }
    }
}
