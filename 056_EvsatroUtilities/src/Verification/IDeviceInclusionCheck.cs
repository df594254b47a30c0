/*
 * Declares one parameterless boolean check, IncludeDevice, that implementing types must supply.
 */
namespace Evsatro.Utilities.Verification
{
    using System.Diagnostics.CodeAnalysis;

    public interface IDeviceInclusionCheck
    {
        bool IncludeDevice();
    }
}
