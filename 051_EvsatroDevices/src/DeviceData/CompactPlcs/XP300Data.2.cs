using System;

namespace Evsatro.Devices.DeviceData.CompactPlcs
{
    /// <summary>
    ///  Class for XP300 data.
    /// </summary>
    [Serializable]
    public class XP300Data : BaseCompactCpuData
    {
        #region ctor, baskup and restore

        /// <summary>
        /// Default constructor.
        /// </summary>
        public XP300Data()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="uniqueId">Unique Id.</param>
        /// <param name="configuration">Configuration to which this belongs.</param>
        public XP300Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
        #endregion
    }
}
