/*
 * Relays the language model manager's compile events as its own events and tracks whether a
 * compile is running. The subscriptions are made only once all system instances exist. When the
 * primary project switches, the TransactionCompleted subscription moves from the old project's
 * structure to the new one's.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using CdsObjectsHelper.Editors;
using CodeBase.CommonInterfaces;
using CodeBase.Compiler.CompileHandling;

namespace CodeBase
{
    /// <summary>
    /// Passes the host's compile events on to the product's plug-ins.
    /// </summary>
    [TypeGuid("{d662de0c-2a0f-4566-a0b8-2cd2f8874218}")]
    [SystemInterface("CodeBase.CommonInterfaces.IEventManager")]
    internal class EventManager : IEventManager, ISystemInstanceRequiresInitialization
    {
        public event CompileEventHandler BeforeCompile;

        public event CompileEventHandler AfterCompile;

        public event ExtendedCompileEventHandler BeforeCompileExtended;

        public event AddLanguageModelEventHandler AddLateLanguageModel;

        public bool IsCompilingOrLocating { get; private set; }

        public void OnAllSystemInstancesAvailable()
        {
            var languageModelMgr = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<ILanguageModelManager>();
            // Handlers run in the order they were subscribed. So the flag is already true when
            // BeforeCompile listeners run, and already false when AfterCompile listeners run.
            languageModelMgr.BeforeCompile += (sender, e) => IsCompilingOrLocating = true;
            languageModelMgr.AfterCompile += (sender, e) => IsCompilingOrLocating = false;
            languageModelMgr.BeforeCompile += (sender, e) => BeforeCompile?.Invoke(this, e);
            // For the same compile, the extended event runs after the plain BeforeCompile relay.
            languageModelMgr.BeforeCompile += (sender, e) => RaiseBeforeCompileExtended(e.ApplicationGuid);
            languageModelMgr.AfterCompile += (sender, e) => AfterCompile?.Invoke(this, e);
            languageModelMgr.AddLateLanguageModel += (sender, e) => AddLateLanguageModel?.Invoke(this, e);
            SystemInstances.Engine.Projects.AfterPrimaryProjectSwitched += OnAfterPrimaryProjectSwitched;
        }

        private void RaiseBeforeCompileExtended(System.Guid applicationGuid)
        {
            // The delegate is copied so that a listener removed during the call cannot null it
            // between the check and the call. With no listeners, no editor group is created.
            var handler = BeforeCompileExtended;
            if (handler == null)
                return;
            IGroupEditors editors = new GroupEditors();
            handler(this, new ExtendedCompileEventArgs(applicationGuid, editors));
            // The editors that the listeners gathered in the group are saved only after all
            // listeners have run.
            editors.SaveAllEditors(true);
        }

        public event System.EventHandler<PSChangedEventArgs> TransactionCompleted;

        private void OnAfterPrimaryProjectSwitched(_3S.ElreVia.Core.IProject oldProject, _3S.ElreVia.Core.IProject newProject)
        {
            // A structure that is not an IProjectStructure4 is skipped, so that project raises no
            // TransactionCompleted here.
            if (oldProject != null && SystemInstances.ObjectMgr.GetProjectStructure(oldProject.Handle) is IProjectStructure4 oldStructure)
            {
                oldStructure.TransactionCompleted -= OnTransactionCompleted;
            }

            if (newProject != null && SystemInstances.ObjectMgr.GetProjectStructure(newProject.Handle) is IProjectStructure4 newStructure)
            {
                newStructure.TransactionCompleted += OnTransactionCompleted;
            }
        }

        private void OnTransactionCompleted(object sender, PSChangedEventArgs e)
        {
            TransactionCompleted?.Invoke(this, e);
        }
    }
}
