/*
 * Serializable rack data type that passes 16 as the third base constructor argument and otherwise
 * supplies only fixed values. MetaObject is null, the connector cover and rack-end texts come from
 * Strings resources, and RackType is "9002".
 */
using System;

using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices.Configurations;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Resources;
using Evsatro.Devices.Verification;
using Evsatro.Utilities;

namespace Evsatro.Devices.DeviceData.Racks
{
    [Serializable()]
    public class NX9002Data : RackDataBase
    {
        #region ctors

        /// <summary>
        /// For serialization only
        /// </summary>
        public NX9002Data()
            : base()
        { }

        /// <summary>
        /// The third base argument, 16, is supplied only here; the parameterless serialization
        /// constructor passes none.
        /// </summary>
        public NX9002Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration, 16)
        {
        }
        #endregion

        #region PROPERTIES

        #region MODEL INFO
        public override IMetaObject MetaObject
        {
            get { return null; }
        }

        #endregion

        #region COMPONENTS INFO

        /// <summary>
        /// These texts use the shared Strings entries NX9102 and NX9100, the same ones every NX90xx
        /// rack type here returns.
        /// </summary>
        public override string ConnectorCoverName
        {
            get { return Strings.NX9102; }
        }

        public override string ConnectorCoverDescription
        {
            get { return Strings.NX9102_Description; }
        }

        public override string LeftRightSideRackEndsName
        {
            get { return Strings.NX9100; }
        }

        public override string LeftRightSideRackEndsDescription
        {
            get { return Strings.NX9100_Description; }
        }

        public override string RackType
        {
            get { return "9002"; }
        }

        #endregion

        #endregion
    }
}
