/*
 * Before compilation, finds the NX5001 modules under the PLC device, sorts them by slot and pairs
 * each redundant module with the next one if that one starts exactly where its slots end. If any
 * pair exists but the license operation mode is neither Advanced nor Professional, one license
 * error is reported and no pair is checked. Otherwise each pair runs its own configuration checks
 * and reports through the verifier stored here.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

using CodeObject;

using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Verifications.NX5001Verifiers
{
    [TypeGuid("{68199214-b980-4466-a8b1-278912477666}")]
    public class NX5001Verifier : IProjectVerifier
    {
        /// <summary>
        /// Set by VerifyBeforeCompile before any pair is built, since each RedundancyPair and the
        /// license error report through it.
        /// </summary>
        private IVerifier verifier;

        public void VerifyBeforeCompile(IVerifier verifier)
        {
            this.verifier = verifier;
            var plcStub = this.verifier.Context.GetPlcDeviceStub();
            this.Verify(plcStub);
        }

        public void VerifyAfterCompile(IVerifier verifier)
        {
        }

        private void Verify(IMetaObjectStub targetStub)
        {
            var redundancyPairs = this.GetRedundancyPairs(targetStub);
            // With no pairs nothing is reported, so the license only matters when redundancy is
            // configured.
            if (redundancyPairs.Count == 0)
            {
                return;
            }

            if (!this.IsLicenseAcceptsRedundancy())
            {
                this.NotifyLicenseError();
                return;
            }

            redundancyPairs.ForEach(r => r.Verify());
        }

        private List<RedundancyPair> GetRedundancyPairs(IMetaObjectStub targetStub)
        {
            // Sorting by slot makes the next list element the only candidate to be a module's
            // neighbour.
            var deviceVerifiers = this.GetVerifiers(targetStub).OrderBy(d => d.Slot).ToList();
            if (deviceVerifiers.Count == 0)
            {
                return new List<RedundancyPair>();
            }
            else
            {
                return this.GetRedundancyPairs(deviceVerifiers).ToList();
            }
        }

        private DeviceVerifier GetNextDeviceVerifierFrom(List<DeviceVerifier> deviceVerifiers, DeviceVerifier deviceVerifier)
        {
            int deviceVerifierIndex = deviceVerifiers.IndexOf(deviceVerifier) + 1;
            // The last module has no successor, so null is returned.
            return deviceVerifierIndex >= deviceVerifiers.Count ? null : deviceVerifiers[deviceVerifierIndex];
        }

        private bool IsSecondDevice(DeviceVerifier firstDeviceVerifier, DeviceVerifier secondDeviceVerifier)
        {
            if (secondDeviceVerifier == null)
            {
                return false;
            }
            else
            {
                // Example: with SlotLength 2, a module at slot 3 pairs only with one at slot 5.
                return firstDeviceVerifier.Slot + firstDeviceVerifier.SlotLength == secondDeviceVerifier.Slot;
            }
        }

        private bool IsLicenseAcceptsRedundancy()
        {
            string licenseType = Key.SoftwareInformation.Instance.License.ProductCode.OperationMode;
            return licenseType == "Advanced" || licenseType == "Professional";
        }

        private IEnumerable<RedundancyPair> GetRedundancyPairs(List<DeviceVerifier> deviceVerifiers)
        {
            foreach (DeviceVerifier firstDeviceVerifier in deviceVerifiers)
            {
                DeviceVerifier secondDeviceVerifier = this.GetNextDeviceVerifierFrom(deviceVerifiers, firstDeviceVerifier);

                // Only the first module's redundancy flag is tested, and a module can be second in
                // one pair and first in the next, e.g. redundant modules at slots 3, 5 and 7 give
                // pairs (3,5) and (5,7).
                if (this.IsSecondDevice(firstDeviceVerifier, secondDeviceVerifier)
                    && firstDeviceVerifier.IsRedundant)
                {
                    yield return new RedundancyPair(firstDeviceVerifier, secondDeviceVerifier, this.verifier);
                }
            }
        }

        private void NotifyLicenseError()
        {
            this.verifier.NotifyError(Guid.Empty, Evsatro.DiagramEditor.StringsLocal.RedundancyLicenseError);
        }

        private IEnumerable<DeviceVerifier> GetVerifiers(IMetaObjectStub targetStub)
        {
            return AP.NextoSystem.GetModulesFrom(targetStub)
                .Where(stub => ((DeviceLook)NextoModule.NX5001).IsDevice(stub))
                .Select(stub => new DeviceVerifier(stub));
        }
    }
}
