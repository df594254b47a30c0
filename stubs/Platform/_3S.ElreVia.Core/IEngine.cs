// Stand-in for the host platform: the engine that holds the system instances.
using System;
using _3S.ElreVia.Utilities;

using _3S.ElreVia.Core.Views;

namespace _3S.ElreVia.Core
{
    public delegate void EngineStateHandler();

    public interface IEngine
    {
        void Initialize();

        void Shutdown();

        IFrame Frame { get; set; }

        IMessageService MessageService { get; }

        ICommandManager CommandManager { get; }

        IProjects Projects { get; }

        IEditorManager EditorManager { get; }

        /// <summary>Raised once the frame's main window is shown.</summary>
        event EngineStateHandler UIReady;

        object InvokeInPrimaryThread(Delegate method, object[] args, bool bAsync);

        Utilities.IProgressCallback StartLengthyOperation();
    }

    public interface IEngine2 : IEngine
    {
        void SetMessageService(IMessageService messageService);
    }

    public interface IEngine4 : IEngine3
    {
    }

    public interface IEngine5 : IEngine4
    {
        /// <summary>Holds back language model updates until the matching End call (the calls nest).</summary>
        void BeginSuppressUpdateLanguageModel();

        void EndSuppressUpdateLanguageModel();
    }

    public interface IEngine6 : IEngine5
    {
    }

    public interface IEngine7 : IEngine6
    {
        /// <summary>Tells the parts that the console session is ready; raises ConsoleReady.</summary>
        void ReportConsoleReady();

        event EngineStateHandler ConsoleReady;
    }

    public interface IEngine8 : IEngine7
    {
        ITemporaryFileService TemporaryFileService { get; }
    }

    public interface IEngine9 : IEngine8
    {
    }

    public interface IEngine10 : IEngine9
    {
    }

    public interface IEngine11 : IEngine10
    {
    }
}
