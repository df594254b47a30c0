/*
 * Holds the data of a CPU module derived from CpuDataBase and takes part in four verification
 * hooks. Project opening, layout switching and add/remove events all lead into PrepareLayout,
 * which resets the library layout and recomputes the Profibus device flag, so the layout follows
 * the configuration at the moment of the call. The general Verify pass reports slot placement and
 * task-configuration errors after the base checks.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ShapeControllers;
using Evsatro.Devices.Verification;
using Evsatro.Resources;
using Evsatro.Utilities.Verification;

namespace Evsatro.Devices.DeviceData.Modules
{
    [Serializable]
    public class NX3020Data : CpuDataBase, IVerifiableOnProjectInit, IVerifiableOnLayoutSwitch, IVerifiableOnCommonEvents
    {
        public NX3020Data()
        {
        }

        public NX3020Data(Guid uniqueId, Configuration configuration) 
            : base(uniqueId, configuration)
        {
        }

        public override int CPUConnectorModuleType => 63020;

        /// <summary>
        /// This method does layout Verification during Opening of a project
        /// </summary>
        public void Verify(IVerifier verifier, int projectHandle, bool loaded)
        {
            // A true loaded flag leaves the library layout as it is; only the false case calls
            // PrepareLayout.
            if (loaded)
            {
                return;
            }

            // Only for Migrated configurations
            PrepareLayout(verifier);
        }

        /// <summary>
        /// This method does layout Verification during Switching layouts
        /// </summary>
        public void Verify(IVerifier verifier, IEditorView visibleEditorView)
        {
            PrepareLayout(verifier);
        }

        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
        public void Verify(IVerifier verifier, CommonObjectEventArgs e)
        {
            // && binds tighter than ||, so Added rebuilds the layout when the object is this CPU,
            // or when it carries an identification whose id equals ProfibusDeviceId ordinally.
            switch (e.EventType)
            {
                case CommonEventType.Added:

                    // adding a NEXT CPU
                    if (e.ObjectId.Equals(UniqueId) ||

                        // adding a NEXT Profibus interface 
                        e.DeviceIdentification != null && e.DeviceIdentification.Id.Equals(
                            CpuDataBase.ProfibusDeviceId,
                            StringComparison.Ordinal))
                    {
                        PrepareLayout(verifier);
                    }

                    break;

                // Unlike Added, removing this CPU itself triggers no rebuild; only Profibus
                // removals do.
                case CommonEventType.Removed:

                    // removing a NEXT Profibus interface: hide Profibus interface
                    if (e.DeviceIdentification != null && e.DeviceIdentification.Id.Equals(
                            CpuDataBase.ProfibusDeviceId,
                            StringComparison.Ordinal))
                    {
                        PrepareLayout(verifier);
                    }

                    break;
            }
        }

        /// <summary>
        /// After compile nothing is checked; otherwise base checks run first and the slot and task
        /// checks add to the same verifier.
        /// </summary>
        public override void Verify(IVerifier verifier, bool afterCompile)
        {
            if (afterCompile)
            {
                return;
            }

            base.Verify(verifier, afterCompile);

            // Reports an error when there is no rack or RackSlot differs from SlotAllowed; numbers
            // in the message use the invariant culture.
            if (Rack == null || RackSlot != SlotAllowed)
            {
                string message =
                    string.Format(
                        CultureInfo.InvariantCulture,
                        Strings.CpuDataBase_CpuSlotError,
                        SlotAllowed,
                        RackNum);

                verifier.NotifyError(UniqueId, message);
            }
            
            DeviceHelper.VerifyPriorityTaskConfiguration();

            DeviceHelper.VerifyIntervalTaskConfiguration(verifier, false);
        }

        /// <summary>
        /// No band is blocked here; after the reset only the Profibus device flag is set.
        /// </summary>
        private void PrepareLayout(IVerifier verifier)
        {
            // reset all nodes so nothing will be seen unless demanded
            verifier.ResetLibraryLayout();

            // The flag becomes true only from two Profibus devices on: count 1 gives 1 > 1 =
            // false, count 2 gives true.
            verifier.BlockLibraryDevices(
                new[] { CpuDataBase.ProfibusDeviceId },
                GetNumberOfProfibusInConfiguration() > 1);
            
            GetNumberOfRacks();
        }
    }
}
