// Stand-in for the host platform: the managed library manager over the library repositories of
// this installation. It has one repository, which holds no installed library.
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.LibManObject
{
    [TypeGuid("{2846AD45-4AB1-4511-8FB7-FA0376C588D6}")]
    public class ManagedLibraryManager : IManagedLibraryManager
    {
        private readonly List<Repository> _repositories = new List<Repository> { new Repository("System") };

        public IRepository GetRepository(int nIndex) => _repositories[nIndex];

        public IManagedLibrary[] GetAllLibraries(IRepository repository) => ((Repository)repository).Libraries.ToArray();

        private sealed class Repository : IRepository
        {
            public Repository(string name)
            {
                Name = name;
            }

            public string Name { get; }

            public List<IManagedLibrary> Libraries { get; } = new List<IManagedLibrary>();
        }
    }
}
