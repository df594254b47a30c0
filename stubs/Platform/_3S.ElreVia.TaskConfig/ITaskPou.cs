// Stand-in for the host platform: a program call of a task.
namespace _3S.ElreVia.TaskConfig
{
    public interface ITaskPou
    {
        string Name { get; set; }
    }
}
