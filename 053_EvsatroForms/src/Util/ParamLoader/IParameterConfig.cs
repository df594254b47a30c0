/*
 * Fluent entry point: picks a parameter by id, optionally with a sub-element name, and returns the
 * label-and-control step.
 */
using Evsatro.Forms.Util.ParamLoader.Interfaces;

namespace Evsatro.Forms.Util.ParamLoader
{
    public interface IParameterConfig
    {
        ILabelControlConfig Param(long paramId, string subElementName);

        ILabelControlConfig Param(long paramId);
    }
}
