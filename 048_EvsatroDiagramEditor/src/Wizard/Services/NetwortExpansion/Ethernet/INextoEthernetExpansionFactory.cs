/*
 * Creates the Ethernet expansion settings for a target device identification.
 */
using _3S.ElreVia.Core.Device;

namespace Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion.Ethernet
{
    public interface INextoEthernetExpansionFactory
    {
        INextoEthernetExpansion Create(IDeviceIdentification targetIdentification);
    }
}
