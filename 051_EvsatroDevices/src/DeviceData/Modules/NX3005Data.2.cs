using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Globalization;
using System.Xml.Serialization;
using _3S.ElreVia.Core.Views;
using Key;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.Verification;
using Evsatro.Resources;
using Evsatro.Utilities.Verification;

namespace Evsatro.Devices.DeviceData.Modules
{
    /// <summary>
    /// Represents NX3005 device data
    /// </summary>
    [Serializable]
    public class NX3005Data : CpuDataBase, IVerifiableOnProjectInit, IVerifiableOnLayoutSwitch, IVerifiableOnCommonEvents, IPowerSupply
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NX3005Data"/> class.
        /// </summary>
        public NX3005Data()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NX3005Data"/> class
        /// </summary>
        /// <param name="uniqueId">Represents the unique In-tab-ID</param>
        /// <param name="configuration">The configuration this instance belongs to</param>
        public NX3005Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
        #region Properties

        #region Device
        /// <summary>
        /// Gets the CPU Connector module type
        /// </summary>
        public override int CPUConnectorModuleType => 63004;

        /// <summary>
        /// Gets the allowed rack 0 slot
        /// </summary>
        [XmlIgnore]
        public override int SlotAllowed => 0;

        #endregion

        #region PowerSupply
        /// <summary>
        /// Gets a value indicating the current consumption of the module in mA
        /// </summary>
        [XmlIgnore]
        public override int CurrentConsumption => -base.CurrentConsumption;

        #endregion PowerSupplyData

        #endregion Properties

        #region Verify
        /// <summary>
        /// Verifies the device on event IVerifiableOnProjectInit
        /// </summary>
        /// <param name="verifier">The verifier instance to call methods to notify device errors and warnings</param>
        /// <param name="projectHandle">The project handle</param>
        /// <param name="loaded">True if project has just been loaded</param>
        public void Verify(IVerifier verifier, int projectHandle, bool loaded)
        {
            // PrepareLayout runs only when the project was not just loaded, so a freshly loaded
            // project keeps whatever library layout it already has.
            if (!loaded)
            {
                // Resets the library first, so blocks from an earlier state do not carry over.
                this.PrepareLayout(verifier);
            }
        }

        /// <summary>
        /// Verifies the device on event IVerifiableOnLayoutSwitch
        /// </summary>
        /// <param name="verifier">The verifier instance to call methods to notify device errors and warnings</param>
        /// <param name="visibleEditorView">The editor view being activated</param>
        public void Verify(IVerifier verifier, IEditorView visibleEditorView)
        {
            // Every switch to an editor view rebuilds the library layout from scratch through
            // PrepareLayout.
            this.PrepareLayout(verifier);
        }

        /// <summary>
        /// Verifies the device on event IVerifiableOnCommonEvents
        /// </summary>
        /// <param name="verifier">The verifier instance to call methods to notify device errors and warnings</param>
        /// <param name="e">The event arguments</param>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
        public void Verify(IVerifier verifier, CommonObjectEventArgs e)
        {
            // Only Added and Removed events are handled; every other event type leaves the library
            // unchanged.
            switch (e.EventType)
            {
                case CommonEventType.Added:
                    // A null Device is the only case handled; events that carry a Device are
                    // ignored here.
                    if (e.Device == null)
                    {
                        // When the added object is this CPU itself, only band 43000 is blocked,
                        // not the fuller set that PrepareLayout blocks.
                        if (e.ObjectId.Equals(this.UniqueId))
                        {
                            verifier.BlockLibraryBands(new int[] { 43000 }, true);
                        }
                        else
                        {
                            // The null check on DeviceIdentification must stay ahead of reading
                            // Id. The Id comparison is ordinal and case-sensitive.
                            if (e.DeviceIdentification != null && e.DeviceIdentification.Id.Equals(ProfibusDeviceId, StringComparison.Ordinal))
                            {
                                // The Profibus block is recomputed from the live count, so it
                                // turns on once at least one Profibus device is present.
                                verifier.BlockLibraryDevices(new string[] { ProfibusDeviceId }, this.GetNumberOfProfibusInConfiguration() > 0);
                            }
                        }
                    }

                    break;
                case CommonEventType.Removed:
                    // Removal is handled the same way as addition. The recount clears the block
                    // once the last Profibus device is gone.
                    if (e.Device == null)
                    {
                        if (e.DeviceIdentification != null && e.DeviceIdentification.Id.Equals(ProfibusDeviceId, StringComparison.Ordinal))
                        {
                            verifier.BlockLibraryDevices(new string[] { ProfibusDeviceId }, this.GetNumberOfProfibusInConfiguration() > 0);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Verifies the device on compilation
        /// </summary>
        /// <param name="verifier">The verifier instance to call methods to notify device errors and warnings</param>
        /// <param name="afterCompile">if set to <c>true</c> verification is done after compilation</param>
        public override void Verify(IVerifier verifier, bool afterCompile)
        {
            // All checks in this method run only before compilation; after compilation nothing is
            // reported.
            if (afterCompile)
            {
                return;
            }

            // Verify device
            base.Verify(verifier, afterCompile);

            // A CPU with no rack fails the same check as one in the wrong slot, so both give the
            // same slot error.
            if (this.Rack == null || this.RackSlot != this.SlotAllowed)
            {
                // The message is formatted with the allowed slot and the rack number in that
                // order, using invariant culture.
                string message = string.Format(CultureInfo.InvariantCulture, Strings.CpuDataBase_CpuSlotError, this.SlotAllowed, this.RackNum);
                verifier.NotifyError(this.UniqueId, message);
            }

            // Verify the priority task configuration
            DeviceHelper.VerifyPriorityTaskConfiguration();

            // Verify the interval task configuration
            DeviceHelper.VerifyIntervalTaskConfiguration(verifier, false);

            // Multiple racks are rejected only under the "Lite" operation mode. The string
            // comparison is exact and case-sensitive.
            if (this.GetNumberOfRacks() > 1 && SoftwareInformation.Instance.License.ProductCode.OperationMode == "Lite")
            {
                verifier.NotifyError(this.UniqueId, Strings.NXData_NoMultipleRacks);
            }
        }
        #endregion Verify

        private void PrepareLayout(IVerifier verifier)
        {
            // Reset must come before the block calls, or the new blocks would be wiped out.
            verifier.ResetLibraryLayout();
            // Both bands are blocked every time the layout is prepared.
            verifier.BlockLibraryBands(new int[] { 43000, 49200 }, true);
            this.GetNumberOfRacks();
            // The Profibus library device is blocked while the configuration already holds at
            // least one Profibus device.
            verifier.BlockLibraryDevices(new string[] { ProfibusDeviceId }, this.GetNumberOfProfibusInConfiguration() > 0);
        }
    }
}
