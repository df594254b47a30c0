namespace Evsatro.Forms.Util.ParamLoader.Interfaces
{
    /// <summary>
    /// The step after the parameter: its label, or straight its control.
    /// </summary>
    public interface ILabelControlConfig : ILabelConfig, IControlConfig
    {
    }
}
