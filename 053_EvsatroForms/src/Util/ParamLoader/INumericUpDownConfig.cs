/*
 * Last fluent step: binds a NumericUpDown and returns nothing, ending the chain.
 */
using System.Windows.Forms;

namespace Evsatro.Forms.Util.ParamLoader
{
    public interface INumericUpDownConfig
    {
        void NumericUpDown(NumericUpDown numericUpDown);
    }
}
