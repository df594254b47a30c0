// Stand-in for the host platform: the gateway client's side of a gateway (connecting, and finding
// the device at a block driver address) and what a found device tells of itself.
using System;

namespace _3S.ElreVia.Core.Online.GwClient
{
    public interface IGateway2 : IGateway
    {
        bool IsConnected { get; }

        void Connect();

        void Disconnect();

        IAsyncResult BeginResolveBlockDriverAddress(BlockDriverType driverType, byte flags, byte addressBits, byte[] address, EnumDevicesCallback deviceFound, AsyncCallback completed, object state);

        void EndResolveBlockDriverAddress(IAsyncResult asyncResult);
    }

    public enum BlockDriverType
    {
        TCP_IP = 2
    }

    public delegate void EnumDevicesCallback(ITargetDescription description, IAsyncResult asyncResult);

    public interface ITargetDescription
    {
        ITargetIdent Ident { get; }

        IDeviceAddress Address { get; }
    }

    public interface ITargetIdent
    {
        int Id { get; }
    }
}
