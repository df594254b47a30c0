// Stand-in for the host platform: the well-known system instances (engine, message service).
namespace PELTELOR.ElreVia.Core
{
    public static class SystemInstances
    {
        private static IEngine s_engine;
        private static IMessageService s_messageService;

        /// <summary>
        /// The engine; where no program has set it, the _3S engine of a joined host (one platform under two
        /// namespaces), else one made on first use.
        /// </summary>
        public static IEngine Engine
        {
            get { return s_engine ?? (s_engine = HostEngine ?? new SystemEngine()); }
            set { s_engine = value; }
        }

        private static IEngine HostEngine
        {
            get
            {
                _3S.ElreVia.Core.IEngine engine = null;
                Components.ComponentManager.Singleton?.Host?.InstanceFactory.TryGetSystemInstance(out engine);
                return engine as IEngine;
            }
        }

        /// <summary>The message service a program set; else that of the joined host's engine.</summary>
        public static IMessageService MessageService
        {
            get
            {
                if (s_messageService == null && Engine is _3S.ElreVia.Core.IEngine host && host.MessageService != null)
                    return new HostMessageService(host.MessageService);
                return s_messageService;
            }
            set { s_messageService = value; }
        }
    }
}
