// Stand-in for the host platform: helpers over the object manager's objects.
using System;
using System.Collections.Generic;
using System.Linq;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.ObjectManagerUtilities
{
    public interface IObjectManagerUtilities3 : IObjectManagerUtilities
    {
        /// <summary>The objects of the project that are of the type.</summary>
        IList<IObject> GetAllObjects(int nProjectHandle, Type objectType);

        /// <summary>The objects of the type below the parent object (at any depth).</summary>
        List<IObject> GetAllObjects(int nProjectHandle, Type objectType, Guid gdParent);
    }

    [TypeGuid("{41892ae0-6612-4007-9931-dd544013765f}")]
    public class ObjectManagerUtilities : IObjectManagerUtilities3
    {
        public IList<IObject> GetAllObjects(int nProjectHandle, Type objectType)
        {
            return new ObjectManager().GetAllObjects(nProjectHandle).Select(m => m.Object).Where(objectType.IsInstanceOfType).ToList();
        }

        public List<IObject> GetAllObjects(int nProjectHandle, Type objectType, Guid gdParent)
        {
            ObjectManager om = new ObjectManager();
            return om.GetAllObjects(nProjectHandle).Where(m => IsBelow(om, m, gdParent)).Select(m => m.Object).Where(objectType.IsInstanceOfType).ToList();
        }

        private static bool IsBelow(ObjectManager om, IMetaObject mo, Guid gdParent)
        {
            for (Guid gd = mo.ParentObjectGuid; om.ExistsObject(mo.ProjectHandle, gd); gd = om.GetObjectToRead(mo.ProjectHandle, gd).ParentObjectGuid)
                if (gd == gdParent)
                    return true;
            return false;
        }
    }
}
