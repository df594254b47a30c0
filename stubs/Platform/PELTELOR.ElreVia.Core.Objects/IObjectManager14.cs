// Stand-in for the host platform: the object manager as the visualisation plug-ins are handed it.
using System;

namespace PELTELOR.ElreVia.Core.Objects
{
    public interface IObjectManager14 : IObjectManager8, IObjectManager15
    {
        /// <summary>The GUIDs of all objects of the project.</summary>
        new Guid[] GetAllObjects(int nProjectHandle);

        /// <summary>Adds an object to a project under a parent (Guid.Empty for the top).</summary>
        IMetaObject AddObject(int nProjectHandle, Guid parentGuid, Guid objectGuid, IObject obj, string stName);

        void RemoveObject(int nProjectHandle, Guid objectGuid);
    }
}
