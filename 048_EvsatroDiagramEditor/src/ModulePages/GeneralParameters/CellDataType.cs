/*
 * Tags the data kind of a general-parameter cell; Undefined is the default zero value.
 */
namespace Evsatro.DiagramEditor.ModulePages.GeneralParameters
{
  public enum CellDataType
  {
    Undefined,
    Range32,
    FixedChoice,
    Real
  }
}
