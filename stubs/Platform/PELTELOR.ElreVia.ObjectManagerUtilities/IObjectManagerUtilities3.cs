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
        IObject[] GetAllObjects(int nProjectHandle, Type objectType);

        /// <summary>The object itself or the nearest object above it that is of the type, or null.</summary>
        IMetaObjectStub FindOwningObject(int nProjectHandle, Guid objectGuid, Type objectType);

        /// <summary>An application's name behind the names of the applications above it, joined by dots.</summary>
        string GetFullApplicationName(IMetaObjectStub mosApplication);

        /// <summary>The objects of the type below the parent object (at any depth).</summary>
        List<IObject> GetAllObjects(int nProjectHandle, Type objectType, Guid gdParent);

        /// <summary>Whether both objects have the same nearest object of the type above them (false where one has none).</summary>
        bool HaveSameParent(IMetaObject mo1, IMetaObject mo2, Type parentType);

        /// <summary>The object of the type that has the name (compared ignoring case), or null.</summary>
        IMetaObject FindObject(int nProjectHandle, Type objectType, string stName);

        /// <summary>How many of the object's direct children are of the type.</summary>
        int GetChildObjectCount(IObject obj, Type objectType);
    }

    [TypeGuid("{41892ae0-6612-4007-9931-dd544013765f}")]
    public class ObjectManagerUtilities : IObjectManagerUtilities3
    {
        public IObject[] GetAllObjects(int nProjectHandle, Type objectType)
        {
            return new ObjectManager().GetAllObjects(nProjectHandle).Select(m => m.Object).Where(objectType.IsInstanceOfType).ToArray();
        }

        public IMetaObjectStub FindOwningObject(int nProjectHandle, Guid objectGuid, Type objectType)
        {
            ObjectManager objectManager = new ObjectManager();
            while (objectGuid != Guid.Empty && objectManager.ExistsObject(nProjectHandle, objectGuid))
            {
                IMetaObjectStub mos = objectManager.GetMetaObjectStub(nProjectHandle, objectGuid);
                if (objectType.IsAssignableFrom(mos.ObjectType))
                    return mos;
                objectGuid = mos.ParentObjectGuid;
            }
            return null;
        }

        public string GetFullApplicationName(IMetaObjectStub mosApplication)
        {
            if (mosApplication == null)
                return string.Empty;
            string stName = mosApplication.Name;
            IMetaObjectStub mosAbove = FindOwningObject(mosApplication.ProjectHandle, mosApplication.ParentObjectGuid, typeof(PELTELOR.ElreVia.ApplicationObject.IApplicationObject));
            return mosAbove == null ? stName : GetFullApplicationName(mosAbove) + "." + stName;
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

        public bool HaveSameParent(IMetaObject mo1, IMetaObject mo2, Type parentType)
        {
            IMetaObjectStub mosParent1 = FindOwningObject(mo1.ProjectHandle, mo1.ParentObjectGuid, parentType);
            IMetaObjectStub mosParent2 = FindOwningObject(mo2.ProjectHandle, mo2.ParentObjectGuid, parentType);
            return mosParent1 != null && mosParent2 != null && mosParent1.ObjectGuid == mosParent2.ObjectGuid;
        }

        public IMetaObject FindObject(int nProjectHandle, Type objectType, string stName)
        {
            return new ObjectManager().GetAllObjects(nProjectHandle).FirstOrDefault(m => objectType.IsInstanceOfType(m.Object) && string.Equals(m.Name, stName, StringComparison.OrdinalIgnoreCase));
        }

        public int GetChildObjectCount(IObject obj, Type objectType)
        {
            ObjectManager om = new ObjectManager();
            IMetaObject mo = obj.MetaObject;
            return mo.SubObjectGuids.Count(gd => objectType.IsAssignableFrom(om.GetMetaObjectStub(mo.ProjectHandle, gd).ObjectType));
        }
    }
}
