// Stand-in for the host platform: an editor that reads, modifies and saves one object.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public interface IEditor
    {
        int ProjectHandle { get; }

        Guid ObjectGuid { get; }

        IMetaObject GetObjectToRead();

        IMetaObject GetObjectToModify();

        void Reload();

        void Save(bool commit);
    }
}
