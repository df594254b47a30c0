/*
 * Watches structure transactions of the primary project for one pattern: a web visualization
 * object and a task named VISU_TASK being added. When that task's watchdog is enabled but its
 * sensitivity is empty, the sensitivity is set to "1". Subscriptions are chained: first all system
 * instances are created, then each primary-project switch occurs, then that project's
 * transaction-completed event fires.
 */
using System;
using CodeBase;
using CodeBase.Extensions;
using _3S.ElreVia.Core;
using _3S.ElreVia.VisualObject;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.TaskConfig;

namespace Evsatro.DiagramEditor.Visualization
{
    [TypeGuid("131bfe23-8351-4c9e-a0a2-8e1b53821a49")]
    [SystemInterfaceAttribute("Evsatro.DiagramEditor.Visualization.VisuTaskAutoSettings")]
    public class VisuTaskAutoSettings
    {
        public VisuTaskAutoSettings()
        {
            ComponentManager.Singleton.AllSystemInstancesCreated += OnAllSystemInstancesCreated;
        }

        private static bool TestChange(IPSChange change, PSChangeAction expectedAction, Type expectedObjectType)
        {
            // The result is true only when both the action and the affected node's object type
            // match; the type check also accepts derived and implementing types.
            bool actionIsTheExpected = expectedAction == change.Action;

            bool objectTypeIsTheExpected = expectedObjectType.IsAssignableFrom(change.AffectedNode.ObjectType);

            return actionIsTheExpected && objectTypeIsTheExpected;
        }

        private void OnAllSystemInstancesCreated(object sender, EventArgs e)
        {
            AP.Deps.Engine.Projects.AfterPrimaryProjectSwitched += OnAfterPrimaryProjectSwitched;
        }

        private void OnAfterPrimaryProjectSwitched(IProject oldProject, IProject newProject)
        {
            // A null new project subscribes nothing.
            if (newProject != null)
            {
                AP.GetProjectStructure(newProject.Handle).TransactionCompleted += OnTransactionCompleted;
            }
        }

        private void OnTransactionCompleted(object sender, PSChangedEventArgs e)
        {
            // Only the first four changes are inspected, in fixed order. Transactions with fewer
            // changes are ignored, and changes past the fourth are not checked.
            if (e.Changes.Length >= 4)
            {
                var changeAddVisuTask = e.Changes[0];
                var changeAdd_VisuElemManager = e.Changes[1];
                var changeAdd_VisuElemManager_owner = e.Changes[2];
                var changeAdd_VisuTask_owner = e.Changes[3];

                // The task node is taken from the third change, the one expected to be the Add of
                // an ITaskObject.
                IPSNode addedvisuTask = changeAdd_VisuElemManager_owner.AffectedNode;

                // Because of short-circuit evaluation, the name is read only after all four change
                // checks pass. The comparison ignores case, so "visu_task" also matches.
                if (TestChange(changeAddVisuTask, PSChangeAction.Add, typeof(IWebVisualizationObject)) &&
                    TestChange(changeAdd_VisuElemManager, PSChangeAction.ChildChanged, typeof(IWebVisualizationObject)) &&
                    TestChange(changeAdd_VisuElemManager_owner, PSChangeAction.Add, typeof(ITaskObject)) &&
                    TestChange(changeAdd_VisuTask_owner, PSChangeAction.ChildChanged, typeof(ITaskObject)) &&
                    addedvisuTask.GetName(false).Equals("VISU_TASK", StringComparison.OrdinalIgnoreCase))
                {
                    var visuTask = (ITaskObject)AP.Deps.ObjectMgr.GetObjectToRead(addedvisuTask.ProjectHandle, addedvisuTask.ObjectGuid).Object;
                    if (visuTask.Watchdog.Enabled && string.IsNullOrEmpty(visuTask.Watchdog.Sensitivity))
                    {
                        // The object obtained for reading is left unchanged; a modifiable copy of
                        // its meta object gets the new value, and SetObject writes that copy back.
                        IMetaObject visuTaskMeta = visuTask.MetaObject.GetModifyCopy();
                        ((ITaskObject)visuTaskMeta.Object).Watchdog.Sensitivity = "1";
                        AP.Deps.ObjectMgr.SetObject(visuTaskMeta, true, null);
                    }
                }
            }
        }
    }
}
