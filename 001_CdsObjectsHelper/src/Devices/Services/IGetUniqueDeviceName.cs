using System;

namespace CdsObjectsHelper.Devices.Services
{
    /// <summary>
    /// A device name that no sibling below the given parent device holds yet.
    /// </summary>
    public interface IGetUniqueDeviceName
    {
        string Execute((int ProjectHandle, Guid ParentDeviceGuid) parent, string name);
    }
}
