using System;
using _3S.ElreVia.Core.Objects;

namespace CodeObject
{
    public static class ObjectManagerExtension
    {
        /// <summary>The object as T, read or taken for modification; null when it is not a T.</summary>
        public static T GetObject<T>(this IObjectManager objectManager, int projectHandle, Guid objectGuid, bool isToModify)
            where T : class
        {
            IMetaObject metaObject = isToModify ? objectManager.GetObjectToModify(projectHandle, objectGuid) : objectManager.GetObjectToRead(projectHandle, objectGuid);
            return metaObject.Object as T;
        }
    }
}
