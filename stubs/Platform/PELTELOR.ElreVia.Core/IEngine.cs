// Stand-in for the host platform: the engine as the plug-ins see it.
using System;

namespace PELTELOR.ElreVia.Core
{
    public interface IEngine
    {
        event EngineStateHandler Initialized;

        event EngineStateHandler UIReady;

        ResourceManager ResourceManager { get; }

        CommandLine CommandLineManager { get; }

        Views.IFrame Frame { get; }

        IProjectManager Projects { get; }

        IMessageService MessageService { get; }

        /// <summary>Null when the object may be used so; else the reason why not.</summary>
        Exception CheckObjectAccess(int nProjectHandle, Guid objectGuid, Objects.ObjectPermissionKind permission);

        void Initialize();

        void Shutdown();

        object InvokeInPrimaryThread(Delegate method, object[] args, bool bSynchronous);
    }

    public interface IEngine2 : IEngine
    {
        void SetMessageService(IMessageService messageService);
    }

    public interface IEngine7 : IEngine2
    {
        event EngineStateHandler ConsoleReady;
    }
}
