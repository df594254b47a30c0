/*
 * Watches the object manager for additions, modification requests, property changes, removals and
 * renames while the lock is alive. The first such event targeting the given project is reported as
 * a concurrent modification warning. Construct the lock before the work to be guarded and dispose
 * it afterwards: the constructor subscribes one handler overload per event, and Dispose removes
 * them. The handlers only warn; they set no cancel flag.
 */
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Refactoring.Properties;
using System;
using System.Diagnostics;

namespace PELTELOR.ElreVia.Refactoring
{
	internal class SourceProjectLock : IDisposable
	{
        public SourceProjectLock(int nSourceProject)
		{
			_sourceProject = nSourceProject;

            APEnvironment.ObjectMgr.ObjectAdding += new ObjectAddingEventHandler(CheckForConcurrentModification);
            APEnvironment.ObjectMgr.ObjectModificationRequested += new ObjectCancelEventHandler(CheckForConcurrentModification);
            APEnvironment.ObjectMgr.ObjectPropertyModifying += new ObjectPropertyModifyingEventHandler(CheckForConcurrentModification);
            APEnvironment.ObjectMgr.ObjectRemoving += new ObjectCancelEventHandler(CheckForConcurrentModification);
            APEnvironment.ObjectMgr.ObjectRenaming += new ObjectRenamingEventHandler(CheckForConcurrentModification);
		}

        public void Dispose()
        {
            // A newly created delegate removes the handler added in the constructor, because
            // delegate equality compares target and method. Without Dispose, the instance stays
            // subscribed.
            APEnvironment.ObjectMgr.ObjectAdding -= new ObjectAddingEventHandler(CheckForConcurrentModification);
            APEnvironment.ObjectMgr.ObjectModificationRequested -= new ObjectCancelEventHandler(CheckForConcurrentModification);
            APEnvironment.ObjectMgr.ObjectPropertyModifying -= new ObjectPropertyModifyingEventHandler(CheckForConcurrentModification);
            APEnvironment.ObjectMgr.ObjectRemoving -= new ObjectCancelEventHandler(CheckForConcurrentModification);
            APEnvironment.ObjectMgr.ObjectRenaming -= new ObjectRenamingEventHandler(CheckForConcurrentModification);
        }

        private void CheckForConcurrentModificationInternal(int nProjectHandle, EventArgs e)
        {
            // Events for other projects are ignored.
            if (nProjectHandle != _sourceProject)
            {
                return;
            }

            // Breaks into an attached debugger on every matching event, including those after the
            // warning.
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }

            // Only the first matching event in the lock's lifetime produces a warning; later ones
            // stop here.
            if (_bDisarmed)
            {
                return;
            }

            _bDisarmed = true;

            // StackTrace(1, true) skips this method's own frame and includes file and line
            // information where available, so the warning shows the call chain that raised the
            // event.
            string stError = String.Concat(Resources.ErrorConcurrentModificationDuringRefactoring, Environment.NewLine, new StackTrace(1, true));
            APEnvironment.MessageService.Warning(stError, "ErrorConcurrentModificationDuringRefactoring", e);
        }

        /// <summary>
        /// Each overload passes its event's ProjectHandle and args to the shared check.
        /// </summary>
        private void CheckForConcurrentModification(object sender, ObjectRenamingEventArgs e)
        {
            CheckForConcurrentModificationInternal(e.ProjectHandle, e);
        }

        private void CheckForConcurrentModification(object sender, ObjectCancelEventArgs e)
        {
            CheckForConcurrentModificationInternal(e.ProjectHandle, e);
        }

        private void CheckForConcurrentModification(object sender, ObjectPropertyCancelEventArgs e)
        {
            CheckForConcurrentModificationInternal(e.ProjectHandle, e);
        }

        private void CheckForConcurrentModification(object sender, ObjectAddingEventArgs e)
        {
            CheckForConcurrentModificationInternal(e.ProjectHandle, e);
        }

        /// <summary>
        /// Handle of the project being guarded, compared against each event's ProjectHandle.
        /// </summary>
        private readonly int _sourceProject;
		/// <summary>
		/// Set after the first warning and never reset.
		/// </summary>
		private bool _bDisarmed;        
    }
}
