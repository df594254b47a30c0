// Stand-in for the host platform: an editor's hold on one object of the object manager.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public interface IEditor
    {
        Guid ObjectGuid { get; }

        int ProjectHandle { get; }

        IMetaObject GetObjectToModify();

        IMetaObject GetObjectToRead();

        void Reload();

        void Save(bool bCommit);

        void SetObject(int nProjectHandle, Guid objectGuid);
    }
}
