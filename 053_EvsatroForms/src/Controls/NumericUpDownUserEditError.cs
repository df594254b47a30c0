/*
 * Status codes for a numeric up-down edit: no error, invalid value, out of range.
 */
using System.Windows.Forms;

namespace Evsatro.Forms.Controls
{
    public enum NumericUpDownUserEditError
    {
        NoError = 0,
        InvalidValue = 1,
        OutOfRange = 2
    }
}
