/*
 * Profibus module data whose only special behaviour is how large its diagnostic info is.
 */
namespace Evsatro.Devices.DeviceData.Modules
{
    #region Using Directives

    using System;
    using System.Xml.Serialization;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.DeviceData.DevicesBase;

    #endregion

    [Serializable]
    public class NX5001Data : ModuleDataBase, IProfibusDevice
    {
        public NX5001Data()
            : base()
        {
        }

        public NX5001Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        /// <summary>
        /// A Profibus master, judged from the device categories, keeps the base size. Any other
        /// role uses the internal diagnostics size that ProfibusHelper reports for the device.
        /// </summary>
        [XmlIgnore]
        public override int DiagInfoSize
        {
            get
            {
                if (ProfibusHelper.IsProfibusMaster
                        (DeviceObject.DeviceInfo.Categories))
                {
                    return base.DiagInfoSize; 
                }

                return ProfibusHelper.GetInternalDiagnosticsSize(DeviceObject);
            }
        }
    }
}
