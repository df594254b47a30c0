/*
 * Returns the network expansions that apply to a target device identification.
 */
using _3S.ElreVia.Core.Device;

namespace Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion
{
    public interface INextoNetworkExpansionsProvider
    {
        INextoNetworkExpansions GetNetworkExpansion(IDeviceIdentification targetIdentification);
    }
}
