/*
 * AC module input types, with NotConfigured at 0 followed by three measurement kinds.
 */
namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum InputTypeACModulesEnum
    {
        NotConfigured = 0,
        VoltageZeroToThreeHundredVacRms = 1,
        VoltageVacForSynchronism = 2,
        CurrentZeroToFive = 3,
    }
}
