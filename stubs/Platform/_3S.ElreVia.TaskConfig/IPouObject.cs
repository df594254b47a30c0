// Stand-in for the host platform: a program call of a task.
namespace _3S.ElreVia.TaskConfig
{
    public interface IPouObject
    {
        string Name { get; set; }

        string Comment { get; set; }
    }
}
