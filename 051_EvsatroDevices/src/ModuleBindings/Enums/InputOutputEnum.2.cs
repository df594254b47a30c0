/*
 * Direction selection where Output is 0, the default, and Input is 1.
 */
namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum InputOutputEnum
    {
        Output = 0,
        Input = 1,
    }
}
