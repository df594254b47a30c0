namespace Evsatro.Devices.DeviceData.DevicesBase
{
  using _3S.ElreVia.Core.Objects;

  /// <summary>
  /// <see cref="DeviceDataBase"/> additional methods.
  /// </summary>
  public static class DeviceDataBaseExtension
  {
    /// <summary>
    /// Gets IMetaObjectStub for DeviceDataBase object.
    /// </summary>
    /// <param name="deviceDataBase"><see cref="DeviceDataBase"/> object.</param>
    /// <returns>IMetaObjectStub object.</returns>
    public static IMetaObjectStub GetStub(this IDeviceDataBase deviceDataBase)
    {
      // The stub comes from the same project handle and unique id as GetObjectRef.
      return CodeObject.Stubber.ToStub(GetObjectRef(deviceDataBase));
    }

    /// <summary>
    /// Gets ObjectRef for DeviceDataBase object.
    /// </summary>
    /// <param name="deviceDataBase"><see cref="DeviceDataBase"/> object.</param>
    /// <returns>ObjectRef object.</returns>
    public static CodeObject.ObjectRef GetObjectRef(this IDeviceDataBase deviceDataBase)
    {
      // Requires Configuration to be set; the reference pairs the configuration's project handle
      // with the device's unique id.
      return new CodeObject.ObjectRef(deviceDataBase.Configuration.ProjectHandle, deviceDataBase.UniqueId);
    }
  }
}
