// Stand-in for the host platform: the `system` object's script API (versions 1 to 4).
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Messages;
using PELTELOR.ElreVia.ScriptEngine.BasicFunctionality;

namespace PELTELOR.ElreVia.ScriptEngine
{
    public interface ISystem
    {
        void exit(int exitcode);

        bool trace { get; set; }

        bool ui_present { get; }
    }

    public interface ISystem2 : ISystem
    {
        void write_message(Severity severity, string stMessage, IScriptTreeObject obj, long position, short length);

        IList<string> get_messages(Guid categoryGuid);

        IList<string> get_messages(string stCategoryGuid);

        void process_messageloop();

        void delay(int nMilliSeconds);
    }

    public interface ISystem3 : ISystem2
    {
        IDictionary<object, object> prompt_answers { get; }

        string executable_filename { get; }

        PromptHandling prompt_handling { get; set; }
    }

    public interface ISystem4 : ISystem3
    {
        IScriptUI ui { get; }

        Guid search_command_guid(params string[] tokens);

        void execute_on_primary_thread(PieceOfCode code, bool async = false);

        IEnumerable<Guid> search_factories_for(Guid typeguid);

        Guid object_produced_by_factory(Guid factoryguid);

        IScriptCommands commands { get; }

        IScriptObjectFactories factories { get; }

        void write_message(Severity severity, string stMessage, IExtendedObject<IScriptObject> obj, long position, short length);

        void write_message(Severity severity, string stMessage, IExtendedObject<IScriptProject> obj);

        IList<IScriptMessage> get_message_objects(string stCategoryGuid, Severity severities = Severity.All);

        IList<IScriptMessage> get_message_objects(Guid categoryGuid, Severity severities = Severity.All);

        IList<Guid> get_message_categories(bool bActive = true);

        string get_message_category_description(Guid categoryGuid);

        void clear_messages(string stCategoryGuid);

        void clear_messages(Guid categoryGuid);

        bool abortable { get; set; }

        bool abort_autocheck { get; set; }

        bool aborting { get; }

        void progress_start(string description, int items = -1, string unit = "");

        void progress_step(string item, int completed = 1);

        void progress_absolute(string item, int absolute_progress);
    }
}
