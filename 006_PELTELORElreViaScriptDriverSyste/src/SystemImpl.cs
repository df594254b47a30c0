/*
 * Exposes the host application to scripts as a system object, mostly by forwarding to the script
 * executor, the message storage and the engine reached through APEnvironment. Messages are read,
 * written and cleared by category GUID, where Guid.Empty or an empty string means the executor's
 * own script category. Progress and abort members act on the executor's current progress callback
 * and quietly do nothing when there is none. Commands and object factories are each wrapped once
 * into GUID-keyed dictionaries, built on first access to the commands or factories property and
 * then reused. The command and factory wrappers read names and descriptions from the wrapped
 * objects on every access.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.PInvoke;
using PELTELOR.ElreVia.ScriptEngine;
using PELTELOR.ElreVia.ScriptEngine.BasicFunctionality;
using _3S.ElreVia.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.ScriptDriverSystem
{
    /// <summary>
    /// The executor passed in must also implement IScriptExecutor4, because the constructor casts
    /// it and the cast throws InvalidCastException otherwise.
    /// </summary>
    internal class SystemImpl : ISystem4, IUndocumentedSystemMembers
    {
        /// <summary>
        /// Shared empty result for an unresolved category, so callers get an empty list rather than
        /// null; as an array it is fixed-size, so Add on the returned IList throws
        /// NotSupportedException.
        /// </summary>
        private static readonly string[] NO_MESSAGES = new string[0];

        internal readonly IScriptExecutor4 Executor;

        internal readonly MessageServiceHandler MessageServiceHandler;

        /// <summary>
        /// Cached UI object, created on the first ui access that selects it and kept from then on.
        /// </summary>
        private ScriptUi _scriptUI;

        private ScriptNoUi _scriptNoUi;

        /// <summary>
        /// Mask of every flag the prompt_handling setter accepts; a value with any other bit set is
        /// rejected there.
        /// </summary>
        private const PromptHandling VALID_FLAGS =
            (PromptHandling)(PromptHandling.SHOW_PROMPT |
             PromptHandling.SEND_ANSWER |
             PromptHandling.ANSWER_MESSAGE_BOX |
             PromptHandling.ANSWER_DOWNLOAD_INFORMATION |
             PromptHandling.ANSWER_CONFIGURATION_MESSAGE_BOX);

        internal SystemImpl(IScriptExecutor executor)
        {
            this.Executor = (IScriptExecutor4)executor;
            // The handler shares the same executor and holds the prompt answers and the prompt
            // handling mode exposed by prompt_answers and prompt_handling.
            this.MessageServiceHandler = new MessageServiceHandler(executor);
        }

        #region ISystem Member

        /// <summary>
        /// The engine is shut down first, because Environment.Exit ends the process and does not
        /// return.
        /// </summary>
        public void exit(int exitcode)
        {
            APEnvironment.Engine.Shutdown();
            Environment.Exit(exitcode);
        }

        public bool trace
        {
            get { return Executor.TraceActive; }
            set { Executor.TraceActive = value; }
        }

        public bool ui_present
        {
            get { return UiPresent; }
        }

        /// <summary>
        /// A UI counts as present exactly when the main frame form exists; ui uses this to choose
        /// its implementation.
        /// </summary>
        internal static bool UiPresent
        {
            get { return (APEnvironment.FrameForm != null); }
        }

        #endregion

        #region ISystem2 Members

        /// <summary>
        /// Routes by object: with no object the message carries no location; for the root object it
        /// carries the handle, Guid.Empty and -1 for position and length; otherwise it carries the
        /// object's handle and guid with the caller's position and length.
        /// </summary>
        public void write_message(Severity severity, string stMessage, IScriptTreeObject obj, long position, short length)
        {
            if (obj == null)
            {
                this.Executor.AddScriptMessage(severity, stMessage);
                return;
            }
            if (obj.is_root)
            {
                this.Executor.AddScriptMessage(severity, stMessage, obj.handle, Guid.Empty, -1, -1);
                return;
            }
            Guid gd = obj.guid;

            this.Executor.AddScriptMessage(severity, stMessage, obj.handle, gd, position, length);
        }

        /// <summary>
        /// Guid.Empty maps to the executor's script category. Any other GUID is matched against the
        /// non-inherited TypeGuidAttribute on the runtime type of each category registered in the
        /// message storage, and the first match wins. A GUID that no registered category carries
        /// yields null, which callers handle differently.
        /// </summary>
        private IMessageCategory GetCategory(Guid categoryGuid)
        {
            if (categoryGuid == Guid.Empty)
            {
                return Executor.ScriptMessageCategory;
            }
            foreach (IMessageCategory cat in APEnvironment.MessageStorage.Categories)
            {
                foreach (TypeGuidAttribute attrib in cat.GetType().GetCustomAttributes(typeof(TypeGuidAttribute), false))
                {
                    if (categoryGuid == attrib.Guid)
                        return cat;
                }
            }
            return null;
        }

        /// <summary>
        /// A GUID that resolves to no category gives the shared empty array instead of throwing.
        /// </summary>
        public IList<string> get_messages(Guid categoryGuid)
        {
            IMessageCategory category = GetCategory(categoryGuid);
            if (category != null)
                return get_messages(category);

            return NO_MESSAGES;
        }

        /// <summary>
        /// Null or empty text goes straight to the script category; any other text is parsed with
        /// new Guid, which throws FormatException for malformed input.
        /// </summary>
        public IList<string> get_messages(string stCategoryGuid)
        {
            if (string.IsNullOrEmpty(stCategoryGuid))
                return get_messages(Executor.ScriptMessageCategory);

            return get_messages(new Guid(stCategoryGuid));
        }

        /// <summary>
        /// Copies each message's text in storage order; a null result from the storage becomes an
        /// empty array.
        /// </summary>
        private string[] get_messages(IMessageCategory category)
        {
            IMessage[] messages = APEnvironment.MessageStorage.GetMessages(category);
            if (messages == null)
                return new string[] { };
            string[] ret = new string[messages.Length];
            for (int i = 0; i < ret.Length; ++i)
            {
                ret[i] = messages[i].Text;
            }
            return ret;
        }

        public void process_messageloop()
        {
            Application.DoEvents();
        }

        /// <summary>
        /// Waits without blocking the thread's message queue. WaitMessage sleeps until a window
        /// message arrives and DoEvents dispatches it, including the timer's tick, so the UI and
        /// other queued events keep running during the delay. A Windows Forms timer only ticks
        /// while its thread pumps messages, which this loop does. Timer.Interval rejects values
        /// below 1, so delay(0) throws ArgumentOutOfRangeException.
        /// </summary>
        public void delay(int nMilliSeconds)
        {
            bool bHaveToWait = true;
            using (Timer timer = new Timer())
            {
                timer.Interval = nMilliSeconds;
                // The handler clears the captured flag, which ends the loop below after the
                // current DoEvents returns, and stops the timer so it cannot tick again.
                timer.Tick += delegate
                {
                    bHaveToWait = false;
                    timer.Stop();
                };
                timer.Start();
                while (bHaveToWait)
                {
                    User32.WaitMessage();
                    Application.DoEvents();
                }
            }
        }

        #endregion

        #region ISystem3 Members

        public IDictionary<object, object> prompt_answers
        {
            get { return this.MessageServiceHandler.Dictionary; }
        }

        public string executable_filename
        {
            get
            {
                return Path.GetFileName(Application.ExecutablePath);
            }
        }

        public PromptHandling prompt_handling
        {
            get
            {
                return this.MessageServiceHandler.PromptHandling;
            }
            // A value of 0, meaning no flags, passes the mask check; any bit outside VALID_FLAGS
            // throws ArgumentException before the handler is changed.
            set
            {
                // Pruefung auf ungueltige Flags
                if (((int)value & ~(int)VALID_FLAGS) != 0)
                    throw new ArgumentException(string.Format(Resource1.UnknownEnumValueX0ForSimplePromptHandling, value), "value");

                this.MessageServiceHandler.PromptHandling = value;
            }
        }

        #endregion

        #region ISystem4 Members

        public IScriptUI ui
        {
            get
            {
                // The no-UI object is chosen only when there is no frame form and SEND_ANSWER is
                // set; in every other case, including no UI without SEND_ANSWER, the ScriptUi
                // object is returned. The two caches are separate, so changing prompt_handling
                // later switches which cached instance is returned.
                if (!UiPresent && prompt_handling.HasFlag(PromptHandling.SEND_ANSWER))
                {
                    return _scriptNoUi ?? (_scriptNoUi = new ScriptNoUi(this));
                }
                return _scriptUI ?? (_scriptUI = new ScriptUi(this));
            }
        }

        /// <summary>
        /// Resolves the tokens as a batch command and returns the GUID of its type, or Guid.Empty
        /// when no command matches.
        /// </summary>
        public Guid search_command_guid(params string[] tokens)
        {
            ICommand command = APEnvironment.Engine.CommandManager.GetBatchCommand(tokens);
            if (command != null) return TypeGuidAttribute.FromObject(command).Guid;

            return Guid.Empty;
        }

        /// <summary>
        /// The second argument to InvokeInPrimaryThread is null; async is passed straight through.
        /// </summary>
        public void execute_on_primary_thread(PieceOfCode code, bool async = false)
        {
            APEnvironment.Engine.InvokeInPrimaryThread(code, null, async);
        }

        /// <summary>
        /// This is an iterator, so nothing runs until the result is enumerated; an unknown type
        /// GUID yields an empty sequence instead of throwing.
        /// </summary>
        public IEnumerable<Guid> search_factories_for(Guid typeguid)
        {
            Type type = APEnvironment.TryGetType(typeguid);
            if (type != null)
            {
                foreach (IObjectFactory factory in APEnvironment.ObjectMgr.ObjectFactoryManager.GetFactories(type))
                {
                    yield return TypeGuidAttribute.FromObject(factory).Guid;
                }
            }
        }

        /// <summary>
        /// An unknown factory GUID returns Guid.Empty; otherwise the result is the type GUID of the
        /// class the factory produces.
        /// </summary>
        public Guid object_produced_by_factory(Guid factoryguid)
        {
            IObjectFactory factory = APEnvironment.ObjectMgr.ObjectFactoryManager.GetFactory(factoryguid);
            if (factory == null)
            {
                return Guid.Empty;
            }
            return TypeGuidAttribute.FromType(factory.ObjectType).Guid;
        }

        public IScriptCommands commands
        {
            get { return ScriptCommands.S_INSTANCE.Value; }
        }

        public IScriptObjectFactories factories
        {
            get { return ScriptObjectFactories.S_INSTANCE.Value; }
        }

        #endregion

        #region ISystem4 Members @ IEE4131

        /// <summary>
        /// Unwraps the extended object and delegates to the main overload, so a null wrapper still
        /// produces a message without location.
        /// </summary>
        public void write_message(Severity severity, string stMessage, IExtendedObject<IScriptObject> obj, long position, short length)
        {
            this.write_message(severity, stMessage, obj == null ? null : obj.BaseObject, position, length);
        }

        /// <summary>
        /// Projects have no source position, so -1 and 0 are passed, and a root project takes the
        /// root branch of the main overload.
        /// </summary>
        public void write_message(Severity severity, string stMessage, IExtendedObject<IScriptProject> obj)
        {
            this.write_message(severity, stMessage, obj == null ? null : obj.BaseObject, -1L, 0);
        }

        /// <summary>
        /// An empty string becomes Guid.Empty, which GetCategory maps to the script category.
        /// </summary>
        public IList<IScriptMessage> get_message_objects(string stCategoryGuid, Severity severities = Severity.All)
        {
            if (string.IsNullOrEmpty(stCategoryGuid))
                return this.get_message_objects(Guid.Empty, severities);

            return this.get_message_objects(new Guid(stCategoryGuid), severities);
        }

        /// <summary>
        /// Messages are filtered by the severities mask in storage and turned into a materialized
        /// list through ScriptMessage.Create.
        /// </summary>
        public IList<IScriptMessage> get_message_objects(Guid categoryGuid, Severity severities = Severity.All)
        {
            IMessageCategory category = GetCategory(categoryGuid);
            IList<IScriptMessage> messages = APEnvironment.MessageStorage.GetMessages(category, severities).Select(ScriptMessage.Create).ToList();
            return messages;
        }

        /// <summary>
        /// True lists the categories currently registered in the message storage; false lists all
        /// categories known to APEnvironment. Both report the TypeGuidAttribute GUID of each
        /// category's runtime type.
        /// </summary>
        public IList<Guid> get_message_categories(bool bActive = true)
        {
            if (bActive)
            {
                return APEnvironment.MessageStorage.Categories.Select(c => TypeGuidAttribute.FromObject(c).Guid).ToList();
            }
            else
            {
                return APEnvironment.MessageCategories.Select(c => TypeGuidAttribute.FromObject(c).Guid).ToList();
            }
        }

        /// <summary>
        /// A category instance is created from the GUID, and its Text serves as the description.
        /// </summary>
        public string get_message_category_description(Guid categoryGuid)
        {
            IMessageCategory category = APEnvironment.CreateMessageCategory(categoryGuid);
            return category.Text;
        }

        public void clear_messages(string stCategoryGuid)
        {
            if (string.IsNullOrEmpty(stCategoryGuid))
            {
                clear_messages(Guid.Empty);
            }
            else
            {
                clear_messages(new Guid(stCategoryGuid));
            }
        }

        /// <summary>
        /// A GUID that resolves to no registered category is silently ignored.
        /// </summary>
        public void clear_messages(Guid categoryGuid)
        {
            IMessageCategory category = GetCategory(categoryGuid);
            if (category != null)
            {
                APEnvironment.MessageStorage.ClearMessages(category);
            }
        }
        #endregion

        #region ISystem4 Members @ IEE415

        /// <summary>
        /// With no current progress callback the getter returns false and assignments are dropped.
        /// </summary>
        public bool abortable
        {
            get { return Executor.CurrentProgressCallback != null && Executor.CurrentProgressCallback.Abortable; }
            set
            {
                if (Executor.CurrentProgressCallback != null)
                {
                    Executor.CurrentProgressCallback.Abortable = value;
                }
            }
        }

        public bool abort_autocheck
        {
            get { return Executor.AbortAutocheck; }
            set { Executor.AbortAutocheck = value; }
        }

        /// <summary>
        /// False when no progress callback is active; otherwise reports the callback's own aborting
        /// state.
        /// </summary>
        public bool aborting
        {
            get { return Executor.CurrentProgressCallback != null && Executor.CurrentProgressCallback.Aborting; }
        }

        /// <summary>
        /// Starts the next task on the callback; items defaults to -1 and unit to an empty string,
        /// and the call is ignored without a callback.
        /// </summary>
        public void progress_start(string description, int items = -1, string unit = "")
        {
            if (Executor.CurrentProgressCallback != null)
            {
                Executor.CurrentProgressCallback.NextTask(description, items, unit);
            }
        }

        public void progress_step(string item, int completed = 1)
        {
            if (Executor.CurrentProgressCallback != null)
            {
                Executor.CurrentProgressCallback.TaskProgress(item, completed);
            }
        }

        /// <summary>
        /// Only callbacks that also implement IProgressCallback2 support absolute progress; any
        /// other callback, or none, makes this a no-op.
        /// </summary>
        public void progress_absolute(string item, int absolute_progress)
        {
            IProgressCallback2 callback = Executor.CurrentProgressCallback as IProgressCallback2;
            if (callback != null)
            {
                callback.TaskProgressAbsolute(item, absolute_progress);
            }
        }
        #endregion

        #region IUndocumentedSystemMembers Member

        /// <summary>
        /// The dump is written through AuthFile as UTF-8 without a byte order mark, and the encoder
        /// throws on characters it cannot encode. Diagnostics raised while dumping become script
        /// messages in the executor's category. The writer is disposed before the stream, which
        /// flushes the text into it.
        /// </summary>
        [HideFromScriptDocu]
        public void dump_scripting_api(string output_file, DriverFilter allowed_drivers = null, Predicate<Object> allowed_objects = null, IEnumerable<KeyValuePair<string, object>> additional_entry_points = null, IEnumerable<Assembly> additional_assemblies = null, IScriptExecutor4 specially_prepared_executor = null)
        {
            IScriptEngine4 engine4 = (IScriptEngine4)this.Executor.Engine;

            using (AuthFileStream afs = AuthFile.OpenWrite(output_file))
            using (StreamWriter sw = new StreamWriter(afs, new UTF8Encoding(false, true)))
                engine4.DumpScriptingApi(
                    sw,
                    (severity, message) => this.Executor.AddScriptMessage(severity, message),
                    allowed_drivers,
                    allowed_objects,
                    additional_entry_points,
                    additional_assemblies,
                    specially_prepared_executor);
        }

        /// <summary>
        /// Same dump as the file overload, collected in memory and returned as one string.
        /// </summary>
        [HideFromScriptDocu]
        public string dump_scripting_api(DriverFilter allowed_drivers = null, Predicate<Object> allowed_objects = null, IEnumerable<KeyValuePair<string, object>> additional_entry_points = null, IEnumerable<Assembly> additional_assemblies = null, IScriptExecutor4 specially_prepared_executor = null)
        {
            IScriptEngine4 engine4 = (IScriptEngine4)this.Executor.Engine;

            using (StringWriter sw = new StringWriter())
            {
                engine4.DumpScriptingApi(
                    sw,
                    (severity, message) => this.Executor.AddScriptMessage(severity, message),
                    allowed_drivers,
                    allowed_objects,
                    additional_entry_points,
                    additional_assemblies,
                    specially_prepared_executor);
                return sw.ToString();
            }
        }
        #endregion
    }

    /// <summary>
    /// Exposes every command registered when the instance was built, keyed by the GUID of each
    /// command's type.
    /// </summary>
    public class ScriptCommands : IScriptCommands
    {
        #region IScriptCommands Members

        /// <summary>
        /// Tokens are first resolved as a batch command and then looked up by GUID, which throws if
        /// that command was not in the snapshot. Failing that, a single token that parses as a GUID
        /// is looked up directly, so ["&lt;guid text&gt;"] works as well as the batch tokens.
        /// Anything else throws KeyNotFoundException naming the tokens joined by ", ".
        /// </summary>
        public IScriptCommand this[params string[] tokens]
        {
            get
            {
                if (tokens == null)
                {
                    throw new ArgumentNullException("tokens");
                }
                ICommand command = APEnvironment.Engine.CommandManager.GetBatchCommand(tokens);
                if (command != null) return this[TypeGuidAttribute.FromObject(command).Guid];

                Guid guid;
                ScriptCommand scriptCommand;
                // maybe tokens is just a guid
                if (tokens.Length == 1 && Guid.TryParse(tokens[0], out guid) &&
                    _commands.TryGetValue(guid, out scriptCommand) && scriptCommand != null)
                {
                    return scriptCommand;
                }

                throw new KeyNotFoundException(string.Format("Command \"{0}\" not found", string.Join(", ", tokens)));
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for a GUID that is not in the snapshot.
        /// </summary>
        public IScriptCommand this[Guid guid]
        {
            get { return _commands[guid]; }
        }

        public IEnumerator<IScriptCommand> GetEnumerator()
        {
            return _commands.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _commands.Values.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Snapshot taken when the instance is built; commands registered later are not included,
        /// and two commands whose types carry the same GUID make ToDictionary throw
        /// ArgumentException.
        /// </summary>
        private readonly Dictionary<Guid, ScriptCommand> _commands =
            (from command in APEnvironment.Engine.CommandManager.Commands select command).ToDictionary(
                command => TypeGuidAttribute.FromObject(command).Guid,
                command => new ScriptCommand(command));

        /// <summary>
        /// Built on the first read of Value and shared afterwards; Lazy with its default
        /// constructor is thread-safe and calls the parameterless constructor.
        /// </summary>
        internal static readonly Lazy<ScriptCommands> S_INSTANCE = new Lazy<ScriptCommands>();

        /// <summary>
        /// Count of commands in the snapshot.
        /// </summary>
        public int __len__() { return _commands.Count; }
    }

    internal class ScriptObjectFactories : IScriptObjectFactories
    {
        /// <summary>
        /// Snapshot of the registered factories keyed by the GUID of each factory's type, with the
        /// same build-time and duplicate-key rules as the command dictionary.
        /// </summary>
        private readonly Dictionary<Guid, ScriptObjectFactory> _factories =
            (from factory in APEnvironment.ObjectMgr.ObjectFactoryManager.Factories select factory).ToDictionary(
                factory => TypeGuidAttribute.FromObject(factory).Guid,
                factory => new ScriptObjectFactory(factory));

        internal static readonly Lazy<ScriptObjectFactories> S_INSTANCE =
            new Lazy<ScriptObjectFactories>();

        #region IScriptObjectFactories Members

        public IScriptObjectFactory this[Guid factory_guid]
        {
            get { return _factories[factory_guid]; }
        }

        /// <summary>
        /// Linear scan over the snapshot that compares each wrapper's produced type GUID,
        /// recomputed on every call; nothing runs until the result is enumerated.
        /// </summary>
        public IEnumerable<IScriptObjectFactory> search_factories_for(Guid typeguid)
        {
            foreach (var kvp in this._factories)
            {
                if (kvp.Value.object_type == typeguid)
                {
                    yield return kvp.Value;
                }
            }
        }

        #endregion

        #region IEnumerable<IScriptObjectFactory> Members

        public IEnumerator<IScriptObjectFactory> GetEnumerator()
        {
            return _factories.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _factories.Values.GetEnumerator();
        }

        #endregion
    }

    /// <summary>
    /// Read-through wrapper, so every property reflects the wrapped command at the time of access.
    /// </summary>
    public class ScriptCommand : IScriptCommand
    {
        private readonly ICommand _command;

        internal ScriptCommand(ICommand command)
        {
            _command = command;
        }

        #region IScriptCommand Members

        public string name
        {
            get { return _command.Name; }
        }

        public string description
        {
            get { return _command.Description; }
        }

        public string[] tokens
        {
            get { return _command.BatchCommand; }
        }

        /// <summary>
        /// Read from the type's attribute on each access; this is the key used for the command
        /// dictionary and by execute.
        /// </summary>
        public Guid guid
        {
            get { return TypeGuidAttribute.FromObject(_command).Guid; }
        }

        /// <summary>
        /// Runs the command by its GUID, which requires the command manager to implement
        /// ICommandManager2; the arguments are passed unchanged.
        /// </summary>
        [HideFromScriptDocu]
        public void execute(params string[] stBatchArguments)
        {
            ((ICommandManager2)APEnvironment.Engine.CommandManager).ExecuteCommand(this.guid, stBatchArguments);
        }
        #endregion
    }

    /// <summary>
    /// Read-through wrapper over one object factory, built once per factory in the factory
    /// dictionary.
    /// </summary>
    internal class ScriptObjectFactory : IScriptObjectFactory
    {
        private readonly IObjectFactory _factory;

        public ScriptObjectFactory(IObjectFactory factory)
        {
            _factory = factory;
        }

        #region IScriptObjectFactory Members

        public Guid guid
        {
            get { return TypeGuidAttribute.FromObject(_factory).Guid; }
        }

        /// <summary>
        /// GUID of the type the factory produces; search_factories_for compares this value.
        /// </summary>
        public Guid object_type
        {
            get { return TypeGuidAttribute.FromType(_factory.ObjectType).Guid; }
        }

        /// <summary>
        /// Returned as the factory reports it, without a type attribute lookup.
        /// </summary>
        public Guid object_namespace
        {
            get { return _factory.Namespace; }
        }

        public string name
        {
            get { return _factory.Name; }
        }

        public string description
        {
            get { return _factory.Description; }
        }
        #endregion
    }
}
