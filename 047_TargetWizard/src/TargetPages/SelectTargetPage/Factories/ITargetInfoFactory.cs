/*
 * Builds a target's information text from its device identification.
 */
using _3S.ElreVia.Core.Device;

namespace TargetWizard.TargetPages.SelectTargetPage.Factories
{
    public interface ITargetInfoFactory
    {
        string Create(IDeviceIdentification deviceIdentification);
    }
}
