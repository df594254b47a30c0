/*
 * Declares a public interface in the VisualElem namespace without any members.
 */
namespace PELTELOR.ElreVia.VisualElem
{
    public interface IInputActionCreatorFactory
    {
    }
}
