/*
 * Serializable accessory data type that adds one thing to AccessoryDataBase: its MetaObject getter
 * returns null. The parameterless constructor is for serialization, and the other passes the
 * unique id and configuration straight to the base.
 */
using System;
using System.Xml.Serialization;

using Evsatro.Devices.Configurations;
using Evsatro.Devices.DeviceData.DevicesBase;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.Objects;

namespace Evsatro.Devices.DeviceData.Accessories
{
    [Serializable()]
    public class PX2612Data : AccessoryDataBase
    {
        #region ctors

        /// <summary>
        /// For serialization only
        /// </summary>
        public PX2612Data()
            : base()
        {
        }

        public PX2612Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        #endregion

        #region Properties

        public override IMetaObject MetaObject
        {
            get { return null; }
        }

        #endregion
    }
}
