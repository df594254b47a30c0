// Stand-in for the host platform: the engine system instance; raises its state events as it starts and stops.
using System;

namespace PELTELOR.ElreVia.Core
{
    public class SystemEngine : IEngine7, IEngine10
    {
        private readonly ResourceManager _resourceManager = new ResourceManager();
        private readonly CommandLine _commandLine = new CommandLine();
        private readonly int _nPrimaryThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
        private readonly System.Threading.SynchronizationContext _primaryContext = System.Threading.SynchronizationContext.Current;

        public event EngineStateHandler Initialized;

        public event EngineStateHandler UIReady;

        public event EngineStateHandler ConsoleReady;

        public ResourceManager ResourceManager => _resourceManager;

        public CommandLine CommandLineManager => _commandLine;

        public Views.IFrame Frame { get; } = new Views.Frame();

        public IProjectManager Projects { get; } = new ProjectManager();

        public IMessageService MessageService => SystemInstances.MessageService;

        /// <summary>Without user management every user may use every object there is.</summary>
        public Exception CheckObjectAccess(int nProjectHandle, Guid objectGuid, Objects.ObjectPermissionKind permission)
        {
            return new Objects.ObjectManager().ExistsObject(nProjectHandle, objectGuid) ? null : new ArgumentException("No object " + objectGuid + " in project " + nProjectHandle);
        }

        public bool IsInitialized { get; private set; }

        public void SetMessageService(IMessageService messageService)
        {
            SystemInstances.MessageService = messageService;
        }

        public void Initialize()
        {
            IsInitialized = true;
            Initialized?.Invoke();
        }

        /// <summary>Raised by the program that shows the user interface (or the console) once it is up.</summary>
        public void RaiseUIReady()
        {
            UIReady?.Invoke();
        }

        public void RaiseConsoleReady()
        {
            ConsoleReady?.Invoke();
        }

        public void Shutdown()
        {
            IsInitialized = false;
        }

        public object InvokeInPrimaryThread(Delegate method, object[] args, bool bSynchronous)
        {
            if (System.Threading.Thread.CurrentThread.ManagedThreadId == _nPrimaryThreadId || _primaryContext == null)
                return method.DynamicInvoke(args);
            object result = null;
            if (bSynchronous)
                _primaryContext.Send(state => result = method.DynamicInvoke(args), null);
            else
                _primaryContext.Post(state => method.DynamicInvoke(args), null);
            return result;
        }
    }
}
