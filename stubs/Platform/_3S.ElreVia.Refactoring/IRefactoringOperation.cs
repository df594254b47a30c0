// Stand-in for the host platform: a refactoring operation, a batch of them, and the renaming of an
// object that provides language model.
using System.Collections.Generic;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.Refactoring
{
    public interface IRefactoringOperation
    {
    }

    public interface IMultiRefactoringOperation : IRefactoringOperation, IEnumerable<IRefactoringOperation>
    {
    }

    public interface IRefactoringRenameLanguageModelProvidingObjectOperation : IRefactoringOperation
    {
        IMetaObjectStub MetaObjectStub { get; }
    }
}
