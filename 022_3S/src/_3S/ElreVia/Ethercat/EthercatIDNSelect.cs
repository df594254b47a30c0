using System.Globalization;

namespace _3S.ElreVia.Ethercat
{
    /// <summary>
    /// Picks one or more IDNs of a Sercos-over-EtherCAT drive (read from its ESI file), shown as
    /// S/P-set-number.
    /// </summary>
    public class EthercatIDNSelect : EthercatSDOSelect
    {
        public EthercatIDNSelect()
        {
            Text = "Select IDN";
        }

        protected override string IndexHeader
        {
            get { return "IDN"; }
        }

        protected override string FormatIndex(SDOITEM item)
        {
            IDN idn = new IDN();
            idn.Bin = (ushort)item.uiIndex;
            return string.Format(CultureInfo.InvariantCulture, "{0}-{1}-{2:D4}", idn.bPParameter ? "P" : "S", idn.usParamSet, idn.uiIDN);
        }
    }
}
