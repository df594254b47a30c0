using System.Windows.Forms;

namespace _3S.ElreVia.Ethercat.Controls
{
    /// <summary>
    /// A numeric up-down field for addresses, shown in hexadecimal.
    /// </summary>
    public class NumericalHexControl : NumericUpDown
    {
        public NumericalHexControl()
        {
            Hexadecimal = true;
        }
    }
}
