namespace Evsatro.Devices.ModuleBindings.Modules
{
    using System.Diagnostics.CodeAnalysis;
    using _3S.ElreVia.Core.Objects;
    using CodeBase.DeviceBinding;
    using ImportExport.Attributes;
    using ShapeControllers.Modules;
    using Enums;

    /// <summary>
    /// This is the NX5001 Dp parameters.
    /// </summary>
    [DeviceBind(typeof(NX5001), "DeviceIdentificationId", "")]
    [ConnectorBind("Common.DP")]
    [DeviceExportable("NX5001_DpParameters", true)]
    public class NX5001DpParametersBinding : IDeviceBinding
    {
        /// <summary>
        /// Gets or sets the station address.
        /// </summary>
        [ParameterBind(327680L, "fdlAdd")]
        [Exportable]
        public byte StationAddress { get; set; }

        /// <summary>
        /// Gets or sets the highest station address.
        /// </summary>
        [ParameterBind(327680L, "hsa")]
        [Exportable]
        public byte HighestStationAddress { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether auto clear.
        /// </summary>
        [Exportable]
        public bool AutoClear
        {
            get
            {
                // AutoClear is bit 0x80 of the bpFlag byte. For example, a bpFlag of 0xC0 reads as
                // true and 0x40 reads as false.
                return (this.AutoClearBind & 0x80) == 0x80;
            }

            set
            {
                // Only bit 0x80 is changed and the other seven bits of bpFlag are kept. For
                // example, setting false on 0xC5 gives 0x45, and setting true on 0x45 gives 0xC5.
                this.AutoClearBind = (byte)(value
                    ? this.AutoClearBind | 0x80
                    : this.AutoClearBind & 0x7F);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether auto start.
        /// </summary>
        [ParameterBind(327681L, "Value")]
        [Exportable]
        public bool AutoStart { get; set; }

       /// <summary>
       /// Gets or sets the baud rate.
       /// </summary>
        [ParameterBind(327680L, "baudrate")]
        [Exportable]
        public BaudRateEnum Baudrate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether use defaults.
        /// </summary>
        [ParameterBind(0x080000L, "Value")]
        [Exportable]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "This properties cannot be static.")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The importation process needs the set modifier.")]
        public bool UseDefaults
        {
            get
            {
                // This always reads false and ignores writes. It exists so that parameter 0x080000
                // shows up in export and is accepted on import without storing anything.
                return false;
            }

            // This setter is left empty on purpose, because import needs a setter to be present
            // even though the value is thrown away.
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the t slot.
        /// </summary>
        [ParameterBind(327680L, "tSlot")]
        [Exportable]
        public ushort Tslot { get; set; }

        /// <summary>
        /// Gets or sets the min tsdr.
        /// </summary>
        [ParameterBind(327680L, "minTsdr")]
        [Exportable]
        public ushort MinTsdr { get; set; }

        /// <summary>
        /// Gets or sets the max tsdr.
        /// </summary>
        [ParameterBind(327680L, "maxTsdr")]
        [Exportable]
        public ushort MaxTsdr { get; set; }

        /// <summary>
        /// Gets or sets the t qui.
        /// </summary>
        [ParameterBind(327680L, "tQui")]
        [Exportable]
        public byte Tqui { get; set; }

        /// <summary>
        /// Gets or sets the t set.
        /// </summary>
        [ParameterBind(327680L, "tSetup")]
        [Exportable]
        public byte Tset { get; set; }

        /// <summary>
        /// Gets or sets the ttr.
        /// </summary>
        [ParameterBind(327680L, "ttr")]
        [Exportable]
        public int Ttr { get; set; }

        /// <summary>
        /// Gets or sets the gap.
        /// </summary>
        [ParameterBind(327680L, "g")]
        [Exportable]
        public byte Gap { get; set; }

        /// <summary>
        /// Gets or sets the retry limit.
        /// </summary>
        [ParameterBind(327680L, "maxRetryLimit")]
        [Exportable]
        public byte RetryLimit { get; set; }

        /// <summary>
        /// Gets or sets the slave interval.
        /// </summary>
        [ParameterBind(327680L, "minSlaveInterval")]
        [Exportable]
        public ushort SlaveInterval { get; set; }

        /// <summary>
        /// Gets or sets the pool timeout.
        /// </summary>
        [ParameterBind(327680L, "pollTimeout")]
        [Exportable]
        public ushort PoolTimeout { get; set; }

        /// <summary>
        /// Gets or sets the data control time.
        /// </summary>
        [ParameterBind(327680L, "dataControlTime")]
        [Exportable]
        public ushort DataControlTime { get; set; }

        /// <summary>
        /// Gets the meta object.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Gets or sets the auto clear bind.
        /// </summary>
        [ParameterBind(327680L, "bpFlag")]
        private byte AutoClearBind { get; set; }

        /// <summary>
        /// Sets the device binding.
        /// </summary>
        /// <param name="metaObject">The meta object of the device.</param>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            // The binding keeps the meta object it is given and does no other work here.
            this.MetaObject = metaObject;
        }
    }
}
