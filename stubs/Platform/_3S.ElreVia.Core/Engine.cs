// Stand-in for the host platform: the engine, the system instance that holds the frame, the message service, the commands and the projects.
using System;
using System.Linq;
using _3S.ElreVia.Core.Components;

using _3S.ElreVia.Core.Views;

namespace _3S.ElreVia.Core
{
    [TypeGuid("{4C5D6B0E-2A7F-4E1B-9D3C-8F0A1B2C3D41}")]
    [SystemInterface("_3S.ElreVia.Core.IEngine")]
    internal partial class Engine : IEngine11
    {
        private IFrame _frame;
        private IMessageService _messageService = new MessageBoxMessageService();

        public IFrame Frame
        {
            get { return _frame; }
            set { _frame = value; }
        }

        public IMessageService MessageService => _messageService;

        public ICommandManager CommandManager => ComponentManager.Singleton.InstanceFactory.GetSystemInstance<ICommandManager>();

        public IProjects Projects { get; } = new ProjectManager();

        public IEditorManager EditorManager { get; } = new EditorManager();

        public IOEMCustomization OEMCustomization { get; } = new EngineOEMCustomization();

        public bool Initialized { get; private set; }

        public event EngineStateHandler UIReady;

        public event EngineStateHandler ConsoleReady;

        public event EngineStateHandler ShuttingDown;

        public void Initialize()
        {
            Initialized = true;
            // the registered OEM customization providers are made once as the engine starts, before any value is asked
            EngineOEMCustomization.CreateProviders().ToList();
            _peltelor.Initialize();
        }

        public void SetMessageService(IMessageService messageService)
        {
            _messageService = messageService ?? throw new ArgumentNullException(nameof(messageService));
        }

        public void ReportConsoleReady()
        {
            ConsoleReady?.Invoke();
        }

        /// <summary>Called by the frame once its main window is shown.</summary>
        internal void ReportUIReady()
        {
            UIReady?.Invoke();
        }

        public void Shutdown()
        {
            if (!Initialized)
            {
                return;
            }
            Initialized = false;
            ShuttingDown?.Invoke();
        }
    }
}
