/*
 * Holds the data for a CPU module that also implements IPowerSupply and responds to project
 * initialisation, layout switches, add and remove events, and general verification. The event
 * paths end by changing what the verifier blocks in the library. PrepareLayout resets the layout,
 * blocks bands 43000 and 49200, and sets the block flag for the device
 * CpuDataBase.ProfibusDeviceId from GetNumberOfProfibusInConfiguration. The general Verify checks
 * the rack slot, the task configuration and the rack count.
 */
using System;

using _3S.ElreVia.DeviceObject;

using Evsatro.Utilities;
using Evsatro.Utilities.Verification;
using Evsatro.Devices.Configurations;
using Evsatro.Devices.Verification;
using Evsatro.Resources;
using System.Xml.Serialization;

using Evsatro.Devices.DeviceData.DevicesBase;
using System.Diagnostics.CodeAnalysis;
using Evsatro.Devices.Configurations.Helpers;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Views;
using System.Globalization;

namespace Evsatro.Devices.DeviceData.Modules
{
    [Serializable()]
    public class NX5101Data : CpuDataBase, IVerifiableOnProjectInit, IVerifiableOnLayoutSwitch, IVerifiableOnCommonEvents, IPowerSupply
    {
        #region ctors

        /// <summary>
        /// For serialization only
        /// </summary>
        public NX5101Data()
        {

        }

        public NX5101Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {

        }
        #endregion

        #region properties

        #region module info
        /// <summary>
        /// Constant 63004, reported as the connector module type no matter what the configuration
        /// holds.
        /// </summary>
        public override int CPUConnectorModuleType
        {
            get
            {
                return 63004;
            }
        }
        #endregion

        #region module commands/parameters
        /// <summary>
        /// Only slot 0 is allowed, and Verify reports an error when RackSlot differs. XmlIgnore
        /// keeps this constant out of XML-serialized state.
        /// </summary>
        [XmlIgnore]
        public override int SlotAllowed
        {
            get
            {
                return 0;
            }
        }
        #endregion

        #region Power supply

        /// <summary>
        /// Reports the base consumption with its sign flipped: a base value of 200 becomes -200,
        /// and 0 stays 0.
        /// </summary>
        [XmlIgnore]
        public override int CurrentConsumption
        {
            get
            {
                return -(base.CurrentConsumption);
            }
        }
        #endregion

        #endregion

        #region IVerifiableOnProjectInit Members

        /// <summary>
        /// Runs on project initialisation. The layout is rebuilt only when loaded is false; for a
        /// loaded project nothing changes.
        /// </summary>
        public void Verify(IVerifier verifier, int projectHandle, bool loaded)
        {
            if (!loaded)
            {
                PrepareLayout(verifier);
            }
        }
        #endregion
        #region IVerifiableOnLayoutSwitch Members

        /// <summary>
        /// Every layout switch rebuilds the library layout, whatever editor view is visible.
        /// </summary>
        public void Verify(IVerifier verifier, IEditorView visibleEditorView)
        {
            PrepareLayout(verifier);
        }

        #endregion

        #region IVerifiableOnCommonEvents Members
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
        public void Verify(IVerifier verifier, CommonObjectEventArgs e)
        {
            // Only Added and Removed are handled; any other event type leaves the switch with no
            // effect.
            switch (e.EventType)
            {
                case CommonEventType.Added:
                    // Events that carry a Device are ignored, because the checks below rely only
                    // on ObjectId and DeviceIdentification.
                    if (e.Device != null) { return; }

                    // This self check comes first, so adding this CPU returns after blocking band
                    // 43000 and never reaches the device-level block.
                    if (e.ObjectId.Equals(this.UniqueId))
                    {
                        //disable third party modules if added device is the CPU so that never more then 1 CPU can be added to the rack
                        verifier.BlockLibraryBands(new int[] { 43000 }, true);
                        return;
                    }

                    // The comparison is ordinal, so the id must match ProfibusDeviceId exactly,
                    // including case. A null DeviceIdentification skips the branch.
                    if (e.DeviceIdentification != null && e.DeviceIdentification.Id.Equals(CpuDataBase.ProfibusDeviceId, StringComparison.Ordinal))
                    {
                        //enable devices if added device is the Profibus Master so that could only be added if there is enough Profibus resource
                        verifier.BlockLibraryDevices(new string[] { CpuDataBase.ProfibusDeviceId }, GetNumberOfProfibusInConfiguration () > 0);
                        return;
                    }
                    break;
                // Removal mirrors the Added case without the self check. The block flag is
                // recomputed from the count at the time of the event.
                case CommonEventType.Removed:
                    if (e.Device != null) { return; }

                    if (e.DeviceIdentification != null && e.DeviceIdentification.Id.Equals(CpuDataBase.ProfibusDeviceId, StringComparison.Ordinal))
                    {
                        //enable devices if removed device is the Profibus Master so that could only be added if there is enough Profibus resource
                        verifier.BlockLibraryDevices(new string[] { CpuDataBase.ProfibusDeviceId }, GetNumberOfProfibusInConfiguration() > 0 );
                        return;
                    }
                    break;
            }
        }
        #endregion

        #region IVerifiable Members
        /// <summary>
        /// Does nothing after compile. Before compile it runs the base checks, the slot check, the
        /// task checks and the rack-count check, in that order.
        /// </summary>
        public override void Verify(IVerifier verifier, bool afterCompile)
        {
            if (afterCompile)
                return;

            base.Verify(verifier, afterCompile);
            // A missing rack and a wrong slot produce the same error, formatted with SlotAllowed
            // (0) and RackNum.
            if (Rack == null || RackSlot != SlotAllowed)
            {
                string msg = String.Format(CultureInfo.InvariantCulture, Strings.CpuDataBase_CpuSlotError, SlotAllowed, RackNum);
                verifier.NotifyError(UniqueId, msg);
            }
            DeviceHelper.VerifyPriorityTaskConfiguration();
            DeviceHelper.VerifyIntervalTaskConfiguration(verifier, false);

            // Multiple racks are refused only when the license operation mode equals "Lite"; a
            // single rack, or any other mode, passes.
            if (GetNumberOfRacks() > 1 && Key.SoftwareInformation.Instance.License.ProductCode.OperationMode == "Lite")
            {
                verifier.NotifyError(this.UniqueId, Strings.NXData_NoMultipleRacks);
            }

        }

        #endregion
        #region private

        /// <summary>
        /// ResetLibraryLayout runs before the blocks are applied, so each call starts from a fresh
        /// layout and repeated calls end in the same blocked state.
        /// </summary>
        private void PrepareLayout(IVerifier verifier)
        {
            verifier.ResetLibraryLayout();

            verifier.BlockLibraryBands(new int[] { 43000, 49200 }, true);
            //disable third party modules so that never more then 1 CPU can be added to the rack
            int numRacks = GetNumberOfRacks();
           
            //enable Profibus Mast so that it could be added only if there is enough Profibus resource
            verifier.BlockLibraryDevices(new string[] { CpuDataBase.ProfibusDeviceId }, GetNumberOfProfibusInConfiguration() > 0);
        }
        #endregion
    }
}
