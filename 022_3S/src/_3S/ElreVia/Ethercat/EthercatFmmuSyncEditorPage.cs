/*
 * Shows a table of the FMMU entries and a table of the sync manager entries of one connector,
 * which it fetches through the editor frame. The host sets ConnectorEditorFrame and ConnectorId
 * and then calls Reload, which rebuilds both lists from scratch on every call. Save stores
 * nothing. Addresses and the control byte are shown in 16# hex notation, and the other numbers as
 * invariant-culture decimals.
 */
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.Ethercat
{
    /// <summary>
    /// The slave editor page that lists the FMMUs and sync managers of the slave's connector, as
    /// the device description set them.
    /// </summary>
    public class EthercatFmmuSyncEditorPage : UserControl, IEditorPage, IEditorPageAppearance
    {
        private readonly ListView _fmmuList = new ListView();
        private readonly ListView _syncList = new ListView();

        public EthercatFmmuSyncEditorPage()
        {
            _fmmuList.View = View.Details;
            _fmmuList.FullRowSelect = true;
            _fmmuList.Dock = DockStyle.Top;
            _fmmuList.Height = 150;
            _fmmuList.Columns.Add("Global start address", 130);
            _fmmuList.Columns.Add("Length", 70);
            _fmmuList.Columns.Add("Start bit", 70);
            _fmmuList.Columns.Add("End bit", 70);
            _fmmuList.Columns.Add("Physical start address", 140);
            _fmmuList.Columns.Add("Access", 70);

            _syncList.View = View.Details;
            _syncList.FullRowSelect = true;
            _syncList.Dock = DockStyle.Fill;
            _syncList.Columns.Add("Physical start address", 140);
            _syncList.Columns.Add("Length", 70);
            _syncList.Columns.Add("Control", 70);
            _syncList.Columns.Add("Type", 70);

            // The fill-docked sync list is added first, so the top-docked FMMU list claims its 150
            // pixels before the sync list fills the rest. Swapping the two adds would let the fill
            // list take the whole page.
            Controls.Add(_syncList);
            Controls.Add(_fmmuList);
        }

        public Control Control
        {
            get { return this; }
        }

        public Icon Icon
        {
            get { return null; }
        }

        public string PageName
        {
            get { return "FMMU / Sync Manager"; }
        }

        public string PageIdentifier
        {
            get { return "EthercatFmmuSyncEditorPage"; }
        }

        public string GetOnlineHelpKeyword()
        {
            return null;
        }

        public IConnectorEditorFrame ConnectorEditorFrame { get; set; }

        public int ConnectorId { get; set; }

        /// <summary>Fills both lists from the connector's parameters.</summary>
        public void Reload()
        {
            // Clearing first lets Reload be called repeatedly without duplicating rows, and leaves
            // both lists empty when no connector is found.
            _fmmuList.Items.Clear();
            _syncList.Items.Clear();
            // A missing frame or an unknown connector id yields null here, and the page then
            // simply stays empty.
            IConnector connector = ConnectorEditorFrame?.GetConnector(ConnectorId, false);
            if (connector == null)
            {
                return;
            }
            // Each FMMU becomes one row whose cell order must match the six columns set up in the
            // constructor.
            foreach (ETCStructMMUChannel fmmu in FMMU.GetFMMUsFromDevice(connector))
            {
                _fmmuList.Items.Add(new ListViewItem(new[]
                {
                    Hex(fmmu.dwGlobStartAdr), fmmu.uiLength.ToString(CultureInfo.InvariantCulture),
                    fmmu.byStartBit.ToString(CultureInfo.InvariantCulture), fmmu.byEndBit.ToString(CultureInfo.InvariantCulture),
                    Hex(fmmu.uiPhysStartAdr), fmmu.byAccess.ToString(CultureInfo.InvariantCulture)
                }));
            }
            foreach (ETCStructSyncChannel sync in SyncManager.GetSyncManagersFromDevice(connector))
            {
                // The four cells follow the sync list's column order: address, length, control and
                // type.
                _syncList.Items.Add(new ListViewItem(new[]
                {
                    Hex(sync.uiPhysStartAdr), sync.uiLength.ToString(CultureInfo.InvariantCulture),
                    Hex(sync.byFlagCtrl), sync.byType.ToString(CultureInfo.InvariantCulture)
                }));
            }
        }

        /// <summary>The page only shows the settings, so there is nothing to store.</summary>
        public void Save(bool bCommit)
        {
        }

        /// <summary>
        /// X4 pads to at least four hex digits but never truncates: 0x12 gives 16#0012, 0x1000
        /// gives 16#1000 and 0x12345 gives 16#12345.
        /// </summary>
        private static string Hex(uint value)
        {
            return "16#" + value.ToString("X4", CultureInfo.InvariantCulture);
        }
    }
}
