/*
 * Serializable cable data type with no behaviour of its own. Both constructors forward to
 * CableDataBase: the parameterless one is for serialization, and the other passes the unique id
 * and configuration unchanged.
 */
using System;
using System.Windows.Forms;

using Key;
using Evsatro.Utilities;
using Evsatro.Resources;
using Evsatro.Devices.DeviceData.DevicesBase;

using _3S.ElreVia.DeviceObject;

namespace Evsatro.Devices.DeviceData.Cables
{
    [Serializable()]
    public class AL2317Data : CableDataBase
    {
        #region ctors

        /// <summary>
        /// For serialization only
        /// </summary>
        public AL2317Data()
            : base()
        {
        }

        public AL2317Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        #endregion
    }
}
