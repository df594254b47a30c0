/*
 * Sampling rates whose numeric values equal the kilosamples per second in their names, doubling
 * from 1 to 16. No member is 0, so the enum default matches none of them.
 */
using System.Diagnostics.CodeAnalysis;

[module: SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores",
    Justification = "CamelCase is not desired in this case",
    Scope = "namespace", Target = "Evsatro.Devices.ModuleBindings.Enums")]

namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum SamplingFrequencyEnum
    {
        OneKiloSamplesPerSecond = 1,

        TwoKiloSamplesPerSecond = 2,

        FourKiloSamplesPerSecond = 4,

        EightKiloSamplesPerSecond = 8,

        SixteenKiloSamplesPerSecond = 16,
    }
}
