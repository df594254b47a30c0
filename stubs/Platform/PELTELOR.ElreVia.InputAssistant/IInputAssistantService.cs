// Stand-in for the host platform.
namespace PELTELOR.ElreVia.InputAssistant
{
    public interface IInputAssistantService
    {
    }
}
