// Stand-in for the host platform: how a task of the task configuration is triggered.
namespace _3S.ElreVia.TaskConfig
{
    public enum KindOfTask
    {
        Cyclic,
        Freewheeling,
        ExternalEvent,
        cyclic = Cyclic
    }
}
