/*
 * Returns the default profile string for a target device identification.
 */
using _3S.ElreVia.Core.Device;

namespace Evsatro.DiagramEditor.Wizard.Services.Profile
{
    public interface INextoDefaultProfileProvider
    {
        string GetDefaultProfile(IDeviceIdentification targetIdentification);
    }
}
