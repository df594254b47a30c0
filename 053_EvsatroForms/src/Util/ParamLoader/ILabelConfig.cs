using System.Windows.Forms;

namespace Evsatro.Forms.Util.ParamLoader
{
    public interface ILabelConfig
    {
        /// <summary>
        /// Returns the control step, so a label is always followed by its control.
        /// </summary>
        IControlConfig ParamLabel(Label label);
    }
}
