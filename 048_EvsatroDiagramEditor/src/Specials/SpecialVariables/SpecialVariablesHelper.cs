/*
 * Decides whether a PLC gets the generated special variables: it must be a Nexto PLC device and
 * neither a Modbus TCP head nor a Profibus head target.
 */
using CodeObject;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Specials.SpecialVariables
{
    internal static class SpecialVariablesHelper
    {
        /// <summary>
        /// Resolves the PLC identification from the given stub, then applies the same checks.
        /// </summary>
        public static bool IsSupportSpecialVariables(_3S.ElreVia.Core.Objects.IMetaObjectStub referenceStub)
            => IsSupportSpecialVariables(Finder.GetPlcDeviceIdentificationFrom(referenceStub));

        /// <summary>
        /// The checks run in order, and the first failing one returns false.
        /// </summary>
        public static bool IsSupportSpecialVariables(_3S.ElreVia.Core.Device.IDeviceIdentification deviceIdentification)
        {
            if (!NextoDeviceHelper.IsNextoPlcDevice(deviceIdentification))
            {
                return false;
            }
            if (ModbusTcpHeads.Helper.IsModbusTcpHeadTarget(deviceIdentification))
            {
                return false;
            }
            if (ProfibusHeads.Helper.IsProfibusHeadTarget(deviceIdentification))
            {
                return false;
            }
            return true;
        }
    }
}
