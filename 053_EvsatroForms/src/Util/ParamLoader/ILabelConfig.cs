/*
 * Fluent step that attaches a parameter's Label and returns the control step.
 */
using System.Windows.Forms;
using Evsatro.Forms.Util.ParamLoader.Interfaces;

namespace Evsatro.Forms.Util.ParamLoader
{
    public interface ILabelConfig
    {
        IControlConfig ParamLabel(Label label);
    }
}
