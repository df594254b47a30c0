namespace _3S.ElreVia.DeviceEditorCIP.Gateways
{
    /// <summary>
    /// A factory for a gateway device below a CIP device, found by its type guid
    /// (APEnvironment.TryCreateGatewayDeviceFactory).
    /// </summary>
    public interface ICIPGatewayDeviceFactory
    {
    }
}
