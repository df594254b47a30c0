namespace Evsatro.Devices.DeviceData.CompactPlcs
{
    using System;
    using System.Xml.Serialization;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using Configurations.Helpers;
    using DevicesBase;
    using Utilities.IecVar;
    using Utilities.Verification;
    using Verification;

    /// <summary>
    /// Base compact cpu data.
    /// </summary>
    public class BaseCompactCpuData : DeviceDataBase, ICpuDevice, IVerifiableOnCompilation
    {
        /// <summary>
        /// Fixed connector type reported through CPUConnectorModuleType for every compact CPU.
        /// </summary>
        private const int CpuModuleConnectorType = 63004;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseCompactCpuData"/> class.
        /// </summary>
        /// <remarks>It's used for the compatibility with Custom Type inside CoDeSys v2.3</remarks>
        public BaseCompactCpuData()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseCompactCpuData"/> class.
        /// </summary>
        /// <param name="uniqueId">Unique Id.</param>
        /// <param name="configuration">Configuration to which this belongs.</param>
        public BaseCompactCpuData(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        /// <summary>
        /// Gets connector type's device.
        /// </summary>
        public int CPUConnectorModuleType
        {
            get
            {
                return CpuModuleConnectorType;
            }
        }

        #region IDeviceDataBase Members

        /// <summary>
        /// Gets or sets the diagnosis input of PU with default values.
        /// </summary>
        [XmlIgnore]
        public override IecVariableRange DiagInfo
        {
            get { return CpuDeviceMethods.GetDiagInfo(this); }
            set { CpuDeviceMethods.SetDiagInfo(this, value); }
        }

        /// <summary>
        /// Gets the size of diagnostic variables, in bits.
        /// </summary>
        [XmlIgnore]
        public override int DiagInfoSize
        {
            get { return CpuDeviceMethods.GetDiagInfoSize(this); }
        }

        /// <summary>
        /// Gets the diag variable name connector.
        /// </summary>
        /// <value>The diag variable name connector.</value>
        [XmlIgnore]
        protected override IConnector DiagVariableNameConnector
        {
            get { return CpuDeviceMethods.GetDiagVariableNameConnector(this); }
        }
        #endregion

        #region IVerifiableOnCompilation Members

        /// <summary>
        /// Verifies this instance.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        /// <param name="afterCompile">if set to <c>true</c> [after compile].</param>
        public void Verify(IVerifier verifier, bool afterCompile)
        {
            // Compact CPU checks run before compilation only: Ethernet connectors, then task
            // priorities and intervals.
            if (afterCompile)
            {
                return;
            }

            EthernetHelper.ValidateEthernetConnectors(this.DeviceObject, verifier);
            DeviceHelper.VerifyPriorityTaskConfiguration();
            DeviceHelper.VerifyIntervalTaskConfiguration(verifier, false);
        }
        #endregion
    }
}
