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
    }

    [TypeGuid("{41892ae0-6612-4007-9931-dd544013765f}")]
    public class ObjectManagerUtilities : IObjectManagerUtilities3
    {
        public IList<IObject> GetAllObjects(int nProjectHandle, Type objectType)
        {
            return new ObjectManager().GetAllObjects(nProjectHandle).Select(m => m.Object).Where(objectType.IsInstanceOfType).ToList();
        }
    }
}
