/*
 * Collects I/O module identification strings and answers membership queries about them.
 */
namespace Evsatro.DiagramEditor.IoMappings
{
    public interface IIoModulesList
    {
        void AddIoModule(string deviceIdentification);

        bool Contains(string deviceIdentification);
    }
}
