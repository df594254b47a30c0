using System;
using System.Globalization;
using System.Xml.Serialization;
using Evsatro.Devices.Configurations.Helpers;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.Devices.DeviceData.DevicesBase
{
    /// <summary>
    /// Data for shapes representing power supplys.
    /// </summary>
    [Serializable]
    public class PowerSupplyDataBase : ModuleDataBase, IPowerSupply
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PowerSupplyDataBase" /> class.
        /// </summary>
        public PowerSupplyDataBase()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PowerSupplyDataBase" /> class.
        /// </summary>
        /// <param name="uniqueId">The unique identifier.</param>
        /// <param name="configuration">The configuration.</param>
        public PowerSupplyDataBase(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the amount of current consumption or generation.
        /// </summary>
        [XmlIgnore]
        public override int CurrentConsumption
        {
            // Undoes the module sign flip, so generated current is positive: "2000" gives 2000
            // here, where a module would give -2000.
            get { return -base.CurrentConsumption; }
        }

        /// <summary>
        /// Gets the size of the diagnostic information of this device.
        /// </summary>
        [XmlIgnore]
        public override int DiagInfoSize
        {
            // Ignores the internal diagnostics size and reads only the connector's sub-element.
            get
            {
                int diagInfoSize = 0;
                var parameter = ParameterHelper.GetConnectorParameter(2147483648L, this.ChildConnector);
                // The Contains check makes a missing DiagObjectSize give 0 instead of reaching the
                // indexer.
                if (parameter != null && parameter.SubElements.Contains("DiagObjectSize"))
                {
                    diagInfoSize = Convert.ToInt32(parameter.SubElements["DiagObjectSize"].Value, CultureInfo.InvariantCulture);
                }

                return diagInfoSize;
            }
        }

        #endregion
    }
}
