// Stand-in for the host platform: a project structure that tells when a transaction of changes is
// completed.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public interface IProjectStructure4 : IProjectStructure
    {
        event EventHandler<PSChangedEventArgs> TransactionCompleted;
    }
}
