/*
 * Creates the Profibus expansion settings for a target device identification.
 */
using _3S.ElreVia.Core.Device;

namespace Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion.Profibus
{
    public interface INextoProfibusExpansionFactory
    {
        INextoProfibusExpansion Create(IDeviceIdentification targetIdentification);
    }
}
