// Stand-in for the host platform: the object manager's reading and writing of project objects
// and of a project's auxiliary files.
using System;
using System.IO;

namespace _3S.ElreVia.Core.Objects
{
    public interface IObjectManager5 : IObjectManager
    {
        Guid[] GetAllObjects(int nProjectHandle);

        bool ExistsObject(int nProjectHandle, Guid objectGuid);

        IMetaObjectStub GetMetaObjectStub(int nProjectHandle, Guid objectGuid);

        IMetaObject GetObjectToRead(int nProjectHandle, Guid objectGuid);

        IMetaObject GetObjectToModify(int nProjectHandle, Guid objectGuid);

        void SetObject(IMetaObject metaObject, bool bCommit, object context);

        bool ExistsAuxiliaryFileEntry(int nProjectHandle, string stName);

        void GetAuxiliaryFileEntry(int nProjectHandle, string stName, Stream stream);

        void PutAuxiliaryFileEntry(int nProjectHandle, string stName, Stream stream);

        void SetProjectCompressionLevel(int nProjectHandle, ProjectCompressionLevel level);
    }
}
