/*
 * Fills in a watchdog sensitivity of "1" for a newly created VISU_TASK when that task's watchdog
 * is enabled but its sensitivity is empty. After all system instances exist, the class subscribes
 * to the primary-project-switched event. The transaction handler then recognises a new web
 * visualization together with its task from the first four changes of a completed transaction.
 */
namespace Evsatro.DiagramEditor.Plugin.Visualization
{
  using System;
  using _3S.ElreVia.Core;
  using _3S.ElreVia.Core.Components;
  using _3S.ElreVia.Core.Objects;
  using _3S.ElreVia.TaskConfig;
  using _3S.ElreVia.VisualObject;
  using CodeBase.Extensions;

  [TypeGuid("131bfe23-8351-4c9e-a0a2-8e1b53821a49")]
  [SystemInterface("Evsatro.DiagramEditor.Plugin.Visualization.VisuTaskAutoSettings")]
  public partial class VisuTaskAutoSettings
  {
    public VisuTaskAutoSettings()
    {
      ComponentManager.Singleton.AllSystemInstancesCreated += OnAllSystemInstancesCreated;
    }

    private static bool TestChange(IPSChange change, PSChangeAction expectedAction, Type expectedObjectType)
    {
      bool actionOk = expectedAction == change.Action;
      bool typeOk = expectedObjectType.IsAssignableFrom(change.AffectedNode.ObjectType);
      return actionOk && typeOk;
    }

    private void OnAllSystemInstancesCreated(object sender, EventArgs e)
    {
      SystemInstances.Engine.Projects.AfterPrimaryProjectSwitched += OnAfterPrimaryProjectSwitched;
    }

    /// <summary>
    /// The pattern must start the change list in this exact order: Add, then ChildAdd for a web
    /// visualization, then Add, then ChildAdd for a task. Any later changes are ignored. The task
    /// name is compared without regard to case, so "Visu_Task" matches.
    /// </summary>
    private void OnTransactionCompleted(object sender, PSChangedEventArgs e)
    {
      if (e.Changes.Length >= 4)
      {
        var visu1 = e.Changes[0];
        var visu2 = e.Changes[1];
        var task1 = e.Changes[2];
        var task2 = e.Changes[3];

        var task = task1.AffectedNode;

        if (TestChange(visu1, PSChangeAction.Add, typeof(IWebVisualizationObject))
              && TestChange(visu2, PSChangeAction.ChildAdd, typeof(IWebVisualizationObject))
              && TestChange(task1, PSChangeAction.Add, typeof(ITaskObject))
              && TestChange(task2, PSChangeAction.ChildAdd, typeof(ITaskObject))
              && task.GetName(false).Equals("VISU_TASK", StringComparison.OrdinalIgnoreCase))
        {
          var taskObj = (ITaskObject)SystemInstances.ObjectMgr.GetObjectToRead(task.ProjectHandle, task.ObjectGuid).Object;
          if (taskObj.Watchdog.Enabled && string.IsNullOrEmpty(taskObj.Watchdog.Sensitivity))
          {
            // The object read above is not edited directly. Instead, a modifiable copy is changed
            // and then written back through SetObject.
            var copy = taskObj.MetaObject.GetModifyCopy();
            ((ITaskObject)copy.Object).Watchdog.Sensitivity = "1";
            SystemInstances.ObjectMgr.SetObject(copy, true, null);
          }
        }
      }
    }
  }
}
