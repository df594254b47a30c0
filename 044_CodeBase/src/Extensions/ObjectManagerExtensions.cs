using _3S.ElreVia.Core.Objects;

namespace CodeBase.Extensions
{
    public static class ObjectManagerExtensions
    {
        /// <summary>The stub of the project's target device (its programmable controller); null if it has none.</summary>
        public static IMetaObjectStub GetTargetDeviceStub(this IObjectManager objectMgr, int projectHandle)
        {
            return DeviceHelper.GetPlcDeviceStub(projectHandle);
        }
    }
}
