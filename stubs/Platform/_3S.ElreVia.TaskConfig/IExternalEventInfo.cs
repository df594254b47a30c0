// Stand-in for the host platform: an external event a task can be bound to.
namespace _3S.ElreVia.TaskConfig
{
    public interface IExternalEventInfo
    {
        string Name { get; }
    }
}
