using System;
using System.Globalization;
using System.Xml.Serialization;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.Devices.DeviceData.DevicesBase
{
    /// <summary>
    /// The <see cref="PowerSupplyDataBase"/> class provides serializable functionality for a power supply module.
    /// </summary>
    [Serializable]
    public class PowerSupplyDataBase : ModuleDataBase, IPowerSupply
    {
        /// <summary>
        /// Parameter id of the diagnostics setting parameter.
        /// </summary>
        private const long DiagnosticsSettingParameterId = 2147483648L;

        /// <summary>
        /// Initializes a new instance of the <see cref="PowerSupplyDataBase"/> class.
        /// </summary>
        public PowerSupplyDataBase()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PowerSupplyDataBase"/> class.
        /// </summary>
        /// <param name="uniqueId">The device unique id.</param>
        /// <param name="configuration">The configuration.</param>
        public PowerSupplyDataBase(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        /// <summary>
        /// Gets the device current consumption current.
        /// </summary>
        /// <value>The device current consumption current.</value>
        [XmlIgnore]
        public override int CurrentConsumption
        {
            // The base getter returns the stored value negated. Negating it again reports a
            // supply's value as positive, so "500" gives 500.
            get { return -base.CurrentConsumption; }
        }

        /// <inheritdoc />
        [XmlIgnore]
        public override int DiagInfoSize
        {
            get
            {
                // Power supplies skip the internal diagnostics size used by modules. Only the
                // connector parameter counts here.
                int diagnosticsSize = 0;

                IParameter parameter = ParameterHelper.GetConnectorParameter(DiagnosticsSettingParameterId, ChildConnector);

                // The sub-element is checked before it is indexed. A missing DiagObjectSize leaves
                // the size at 0.
                if (parameter != null && parameter.SubElements.Contains("DiagObjectSize"))
                {
                    diagnosticsSize = Convert.ToInt32(parameter.SubElements["DiagObjectSize"].Value, CultureInfo.InvariantCulture);
                }

                return diagnosticsSize;
            }
        }
    }
}
