/*
 * Holds the data of a CPU module derived from CpuDataBase and takes part in four verification
 * hooks: project opening, layout switching, object add/remove events and the general Verify pass.
 * The first three decide which library bands and devices the verifier offers, through
 * PrepareLayout or direct Block calls. PrepareLayout resets the library layout before setting any
 * flag, so each call rebuilds the visible set from the current configuration. The general pass
 * runs the base checks and then reports slot, task-configuration and rack-count errors.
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
    public class NX3010Data : CpuDataBase, IVerifiableOnProjectInit, IVerifiableOnLayoutSwitch, IVerifiableOnCommonEvents
    {
        public NX3010Data()
        {
        }

        public NX3010Data(Guid uniqueId, Configuration configuration) : base(uniqueId, configuration)
        {
        }

        /// <summary>
        /// Constant module type 63010 overriding the base value; it is not computed from the
        /// configuration.
        /// </summary>
        public override int CPUConnectorModuleType => 63010;

        /// <summary>
        /// This method does layout Verification during Opening of a project
        /// </summary>
        public void Verify(IVerifier verifier, int projectHandle, bool loaded)
        {
            // A true loaded flag leaves the library layout untouched; only the false case calls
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
            // Only Added and Removed are handled; any other event type passes through the switch
            // with no effect.
            switch (e.EventType)
            {
                case CommonEventType.Added:
                    // Both branches act only when e.Device is null; when a device is supplied the
                    // event is ignored here.
                    if (e.Device == null)
                    {
                        //  only CPU exists in library                        
                        if (e.ObjectId.Equals(UniqueId))
                        {
                            // This break leaves the whole switch, so when the added object is this
                            // CPU the Profibus check below is skipped.
                            verifier.BlockLibraryBands(new[] { 43000 }, true);
                            break;
                        }

                        // adding a NETX: show Profibus interface
                        if (e.DeviceIdentification != null && e.DeviceIdentification.Id.Equals(CpuDataBase.ProfibusDeviceId, StringComparison.Ordinal))
                        {
                            // The flag passed is true once one or more Profibus devices exist,
                            // e.g. count 1 gives 1 > 0 = true, count 0 gives false.
                            verifier.BlockLibraryDevices(
                                new[] { CpuDataBase.ProfibusDeviceId },
                                GetNumberOfProfibusInConfiguration() > 0);
                        }
                    }

                    break;

                case CommonEventType.Removed:
                    if (e.Device == null)
                    {
                        // removing a NETX: hide Profibus interface
                        if (e.DeviceIdentification != null && e.DeviceIdentification.Id.Equals(CpuDataBase.ProfibusDeviceId, StringComparison.Ordinal))
                        {
                            // Recomputed after the removal with the same threshold as on add, so
                            // removing the last Profibus device passes false.
                            verifier.BlockLibraryDevices(new[] { CpuDataBase.ProfibusDeviceId }, GetNumberOfProfibusInConfiguration() > 0);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// After compile nothing is checked; otherwise the base checks run first and this CPU's own
        /// errors go to the same verifier.
        /// </summary>
        public override void Verify(IVerifier verifier, bool afterCompile)
        {
            if (afterCompile)
            {
                return;
            }

            base.Verify(verifier, afterCompile);

            // Reports an error when the CPU has no rack or sits in a slot other than SlotAllowed;
            // the numbers in the message are formatted with the invariant culture.
            if (Rack == null || RackSlot != SlotAllowed)
            {
                string message = 
                        string.Format(
                            CultureInfo.InvariantCulture,
                            Strings
                                .CpuDataBase_CpuSlotError,
                            SlotAllowed,
                            RackNum);

                verifier.NotifyError(UniqueId, message);
            }

           DeviceHelper.VerifyPriorityTaskConfiguration();

           DeviceHelper.VerifyIntervalTaskConfiguration(verifier, false);

            // Because && short-circuits, the license is read only when more than one rack exists;
            // the mode must equal "Lite" exactly, compared case-sensitively.
            if (GetNumberOfRacks() > 1 && Key.SoftwareInformation.Instance.License.ProductCode.OperationMode == "Lite")
            {
                verifier.NotifyError(UniqueId, Strings.NXData_NoMultipleRacks);
            }
        }

        /// <summary>
        /// Resets the library layout, passes true for bands 43000 and 49200, then sets the Profibus
        /// device flag from the current Profibus count.
        /// </summary>
        private void PrepareLayout(IVerifier verifier)
        {
            // reset all nodes so nothing will be seen unless demanded
            verifier.ResetLibraryLayout();

            verifier.BlockLibraryBands(
                new[]
                {
                    43000,
                    49200
                },
                true);
            
            GetNumberOfRacks();

            verifier.BlockLibraryDevices(
                new[] { CpuDataBase.ProfibusDeviceId },
                GetNumberOfProfibusInConfiguration() > 0);

        }
    }
}
