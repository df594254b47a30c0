/*
 * Adapts a device data grid to the online-mode handler contract: it lists the grid as its sole
 * control and forwards each online switch to the grid itself.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using CodeBase.Grid;

namespace CodeBaseUI.OnlineMode
{
    /// <summary>A device data grid, which stops adding and deleting rows while online.</summary>
    public class OnlineDeviceDataGridHandler : IOnlineControlHandler
    {
        private readonly DeviceDataGrid _grid;

        public OnlineDeviceDataGridHandler(DeviceDataGrid grid)
        {
            _grid = grid;
        }

        public IEnumerable<Control> Controls
        {
            // Yielding only the grid puts it on the frame's exclude list, so the grid stays usable
            // while online.
            get { yield return _grid; }
        }

        public void UpdateOnlineMode(bool isOnline)
        {
            _grid.UpdateOnlineMode(isOnline);
        }
    }
}
