/*
 * Resolves, for a PLC and a parent device, the relationship that governs which children the parent
 * may take, and tests a child against that relationship. Constraints are gathered from all
 * registered providers in their order, and constraints whose target criteria rejects the PLC are
 * skipped.
 */
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using CdsObjectsHelper;

namespace DeviceService.Services
{
    /// <summary>
    /// Asks every registered constraints provider (the OEM file's, for one) for the constraints of
    /// the PLC; the first relationship of the parent found decides.
    /// </summary>
    [TypeGuid("{E5A0C7D2-38F4-4B19-9D6E-0F2B8C4A7E53}")]
    internal class DeviceConstraintsService : IDeviceConstraintsService
    {
        public IDeviceRelationship GetDeviceRelationship(IDeviceIdentification plcIdentification, IDeviceIdentification parentIdentification)
        {
            // Evaluation is lazy, so providers and constraints after the first non-null
            // relationship are never asked. The result is null when no constraints for the PLC
            // have a relationship for the parent.
            return AP.Deps.DeviceConstraintsProviders
                .SelectMany(provider => provider.GetDevicesConstraints())
                .Where(constraints => constraints.MatchTarget(plcIdentification))
                .Select(constraints => constraints.GetDeviceRelationship(parentIdentification))
                .FirstOrDefault(relationship => relationship != null);
        }

        public bool VerifyParentChildRelationshipForPlc(IDeviceIdentification plcIdentification, IDeviceIdentification parentIdentification, IDeviceIdentification childIdentification, out bool acceptable)
        {
            // The return value says whether any relationship governs the parent, and acceptable
            // says whether the child passes it. With no relationship both are false; with a
            // relationship whose include list is empty the method returns true and acceptable is
            // false.
            var relationship = GetDeviceRelationship(plcIdentification, parentIdentification);
            acceptable = relationship != null && relationship.MatchChild(childIdentification);
            return relationship != null;
        }
    }
}
