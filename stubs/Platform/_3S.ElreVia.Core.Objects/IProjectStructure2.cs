// Stand-in for the host platform: the structure of a project (later version); it tells when a transaction
// of changes is completed.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public interface IProjectStructure2 : IProjectStructure
    {
        event EventHandler<PSChangedEventArgs> TransactionCompleted;
    }
}
