namespace Evsatro.Devices.DeviceData.Modules
{
    using _3S.ElreVia.Core.Objects;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using _3S.ElreVia.DeviceObject;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.DeviceData.DevicesBase;

    /// <summary>
    /// NX8100 communication Module
    /// </summary>
    [System.Serializable]
    public class NX8100Data : PowerSupplyDataBase, IRedundantPowerSupply
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NX8100Data"/> class.
        /// </summary>
        public NX8100Data()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NX8100Data"/> class.
        /// </summary>
        /// <param name="uniqueId">The meta object identification value.</param>
        /// <param name="configuration">The current configuration that this object will be associated to.</param>
        public NX8100Data(System.Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        /// <summary>
        /// Gets the current consumption of the device in mA.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "TODO: Fix and remove this when possible.")]
        public override int CurrentConsumption
        {
            get
            {
                // Any module outside slot 0 reports the negated base consumption, so a base value
                // of 500 is returned as -500.
                if (this.IsRedundantPowerSupply)
                {
                    return -base.CurrentConsumption;
                }

                // In slot 0, the value is read from parameter 0x85000005 on the MasterTool
                // connector.
                IConnector masterToolConnector = ParameterHelper.GetMasterToolConnector(this.MetaObject.Object as IDeviceObject);
                IParameter currentConsumption = ParameterHelper.GetConnectorParameter(0x85000005, masterToolConnector);

                // A missing parameter is parsed as an empty string. That fails, as does any
                // non-integer text, and either case yields 0.
                if (!int.TryParse(
                    currentConsumption != null ? currentConsumption.Value : string.Empty,
                    NumberStyles.Integer,
                    CultureInfo.InvariantCulture,
                    out int current))
                {
                    return 0;
                }

                return current;
            }
        }

        /// <summary>
        /// Is this power supply a redundant power supply
        /// </summary>
        public bool IsRedundantPowerSupply
        {
            get
            {
                // Slot 0 is the only position treated as non-redundant. Every other slot counts as
                // redundant.
                return this.RackSlot != 0;
            }
        }
    }
}
