using System;
using System.Globalization;
using System.Linq;
using _3S.ElreVia.Core.Components;

namespace CdsObjectsHelper.Devices.Services
{
    /// <summary>
    /// The name, or the name with the first free suffix _01, _02, ... when a sibling below the parent
    /// holds it (the suffixes the older CoDeSysDeviceHelper.CreateUniqueIdentifier counts). The type
    /// GUID is this class's own; no file named one.
    /// </summary>
    [TypeGuid("{7F9C441A-44A4-4BA9-AB6A-03EB805D9858}")]
    internal class GetUniqueDeviceName : IGetUniqueDeviceName
    {
        public string Execute((int ProjectHandle, Guid ParentDeviceGuid) parent, string name)
        {
            var objects = AP.Deps.ObjectMgr;
            var siblings = (parent.ParentDeviceGuid == Guid.Empty
                    ? objects.GetAllObjects(parent.ProjectHandle).Where(g => objects.GetMetaObjectStub(parent.ProjectHandle, g).ParentObjectGuid == Guid.Empty)
                    : objects.GetMetaObjectStub(parent.ProjectHandle, parent.ParentDeviceGuid).SubObjectGuids)
                .Select(g => objects.GetMetaObjectStub(parent.ProjectHandle, g).Name)
                .ToList();
            var result = name;
            for (int i = 1; siblings.Contains(result, StringComparer.OrdinalIgnoreCase); i++)
            {
                result = name + (name.EndsWith("_", StringComparison.Ordinal) ? string.Empty : "_") + i.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');
            }
            return result;
        }
    }
}
