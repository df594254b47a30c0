using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices;

namespace ChannelAddressAllocator
{
    /// <summary>
    /// What the project of an object holds, as the device helpers read it.
    /// </summary>
    [TypeGuid("{a80c1e88-4f1d-4a7f-bd92-6181be8af004}")]
    public class ProjectInformationProvider : IProjectInformationProvider
    {
        public bool IsHighPerformancePlc(IMetaObjectStub referenceStub)
        {
            return CoDeSysDeviceHelper.IsHighPerformancePlc(referenceStub);
        }
    }
}
