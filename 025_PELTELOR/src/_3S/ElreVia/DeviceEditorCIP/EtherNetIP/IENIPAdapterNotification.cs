namespace _3S.ElreVia.DeviceEditorCIP.EtherNetIP
{
    /// <summary>The system interface of the EtherNet/IP adapter notification service.</summary>
    public interface IENIPAdapterNotification
    {
    }
}
