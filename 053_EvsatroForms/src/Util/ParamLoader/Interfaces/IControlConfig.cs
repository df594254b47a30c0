namespace Evsatro.Forms.Util.ParamLoader.Interfaces
{
    /// <summary>
    /// The step that names the control a parameter is shown in.
    /// </summary>
    public interface IControlConfig : INumericUpDownConfig, IComboBoxConfig
    {
    }
}
