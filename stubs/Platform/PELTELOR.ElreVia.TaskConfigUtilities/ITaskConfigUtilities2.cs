// Stand-in for the host platform: adds calls to the task configuration of an application.
namespace PELTELOR.ElreVia.TaskConfigUtilities
{
    public interface ITaskConfigUtilities2 : ITaskConfigUtilities
    {
        /// <summary>Works on the task configuration of the application the object lies in.</summary>
        void Initialize(int nProjectHandle, System.Guid gdObject);

        /// <summary>Adds the call to the task of that name (made where there is none).</summary>
        void AddTask(string stCall, string stTaskName, string stDescription, int nInterval, bool bEvent, bool bFreewheeling);
    }
}
