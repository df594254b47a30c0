/*
 * Declares a single query that returns the operation mode as a string.
 */
namespace Evsatro.DiagramEditor.Licensing.Services
{
  public interface IGetOperationMode
  {
    string Execute();
  }
}
