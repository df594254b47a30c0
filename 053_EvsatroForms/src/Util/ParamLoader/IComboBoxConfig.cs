/*
 * Fluent step that binds a ComboBox and returns the value-changed step.
 */
using System.Windows.Forms;

namespace Evsatro.Forms.Util.ParamLoader
{
    public interface IComboBoxConfig
    {
        IValueChangedConfig ComboBox(ComboBox comboBox);
    }
}
