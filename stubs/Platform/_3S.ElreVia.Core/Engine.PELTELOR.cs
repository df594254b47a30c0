// Stand-in for the host platform: the engine is one for the platform's two namespaces; as the PELTELOR engine it
// keeps that namespace's own services (resources, command line, the frame's editor views, projects) in a
// SystemEngine and raises its state events with its own.
using System;
using PELTELOR.ElreVia.Core;

namespace _3S.ElreVia.Core
{
    internal partial class Engine : PELTELOR.ElreVia.Core.IEngine7
    {
        private readonly SystemEngine _peltelor = new SystemEngine();

        public Engine()
        {
            ((PELTELOR.ElreVia.Core.ProjectManager)_peltelor.Projects).HostPrimaryProject = () =>
            {
                IProject project = Projects.PrimaryProject;
                return project == null ? null : new PELTELOR.ElreVia.Core.Project.Project(project.Handle, project.Path, project.Library);
            };
            UIReady += _peltelor.RaiseUIReady;
            ConsoleReady += _peltelor.RaiseConsoleReady;
            ShuttingDown += _peltelor.Shutdown;
        }

        event PELTELOR.ElreVia.Core.EngineStateHandler PELTELOR.ElreVia.Core.IEngine.Initialized
        {
            add { _peltelor.Initialized += value; }
            remove { _peltelor.Initialized -= value; }
        }

        event PELTELOR.ElreVia.Core.EngineStateHandler PELTELOR.ElreVia.Core.IEngine.UIReady
        {
            add { _peltelor.UIReady += value; }
            remove { _peltelor.UIReady -= value; }
        }

        event PELTELOR.ElreVia.Core.EngineStateHandler PELTELOR.ElreVia.Core.IEngine7.ConsoleReady
        {
            add { _peltelor.ConsoleReady += value; }
            remove { _peltelor.ConsoleReady -= value; }
        }

        ResourceManager PELTELOR.ElreVia.Core.IEngine.ResourceManager => _peltelor.ResourceManager;

        CommandLine PELTELOR.ElreVia.Core.IEngine.CommandLineManager => _peltelor.CommandLineManager;

        PELTELOR.ElreVia.Core.Views.IFrame PELTELOR.ElreVia.Core.IEngine.Frame => _peltelor.Frame;

        IProjectManager PELTELOR.ElreVia.Core.IEngine.Projects => _peltelor.Projects;

        PELTELOR.ElreVia.Core.IMessageService PELTELOR.ElreVia.Core.IEngine.MessageService => PELTELOR.ElreVia.Core.SystemInstances.MessageService;

        Exception PELTELOR.ElreVia.Core.IEngine.CheckObjectAccess(int nProjectHandle, Guid objectGuid, PELTELOR.ElreVia.Core.Objects.ObjectPermissionKind permission)
        {
            return _peltelor.CheckObjectAccess(nProjectHandle, objectGuid, permission);
        }

        void PELTELOR.ElreVia.Core.IEngine.Initialize()
        {
            Initialize();
        }

        void PELTELOR.ElreVia.Core.IEngine.Shutdown()
        {
            Shutdown();
        }

        object PELTELOR.ElreVia.Core.IEngine.InvokeInPrimaryThread(Delegate method, object[] args, bool bSynchronous)
        {
            return InvokeInPrimaryThread(method, args, !bSynchronous);
        }

        void PELTELOR.ElreVia.Core.IEngine2.SetMessageService(PELTELOR.ElreVia.Core.IMessageService messageService)
        {
            _peltelor.SetMessageService(messageService);
        }
    }
}
