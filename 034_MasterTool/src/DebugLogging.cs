/*
 * Debug-only diagnostics. Every public method carries Conditional("DEBUG"), so callers compiled
 * without DEBUG drop those calls entirely. Start adds a plain listener and a scoped listener to
 * the shared MasterLogger, writing to outputDir/logs, and starts it; Stop stops it.
 * AttachSystemInstanceEvents hooks system instance creation. On each creation event, the engine,
 * the language model manager and the object manager are each hooked once, as soon as they are
 * available. Their command, compile, object and project events are routed into the Log helpers.
 */
namespace MasterTool
{
	using System;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.IO;

	using MasterLogging;

	using _3S.ElreVia.Core;
	using _3S.ElreVia.Core.Components;
	using _3S.ElreVia.Core.Objects;
	using _3S.ElreVia.Core.LanguageModel;

	internal static class DebugLogging
	{
		[Conditional("DEBUG")]
		[SuppressMessage(
			"Reliability", 
			"CA2000:Dispose objects before losing scope", 
			Justification = "The dispose is provied by the logger.")]
		public static void Start(string name, string outputDir)
		{
			// The log directory is created when missing; for example, name "app" yields
			// logs/app.plain.log and logs/app.scoped.log under outputDir.
			string logPath = Path.Combine(outputDir, "logs");
			if (!Directory.Exists(logPath))
			{
				Directory.CreateDirectory(logPath);
			}

			string plainLogFilePath = Path.Combine(logPath, name + ".plain.log");
			string scopedLogFilePath = Path.Combine(logPath, name + ".scoped.log");

			// Both listeners are added before Start, so both files can receive output from the
			// first entry.
			ILogger logger = MasterLogger.Logger;
			logger.AddListener(new FileListener(new PlainTextWriter(plainLogFilePath)));
			logger.AddListener(new FileListener(new IndentedTextWritter(scopedLogFilePath)));

			logger.Start();
		}

		[Conditional("DEBUG")]
		public static void Stop()
		{
			MasterLogger.Logger.Stop();
		}

		[Conditional("DEBUG")]
		public static void AttachSystemInstanceEvents()
		{
			// An instance created before this subscription is still found on the next creation
			// event, because TryAttachSystemInstance asks whether the instance is available
			// instead of inspecting the event.
			ComponentMgr.InstanceFactory.SystemInstanceCreated += OnSystemInstanceCreated;
		}
		
		/// <summary>
		/// One flag per hooked interface, passed by ref so that each set of handlers is added at
		/// most once.
		/// </summary>
		private static bool isEngineAttached;
		private static bool isLanguageModelManagerAttached;
		private static bool isObjectManagerAttached;

		/// <summary>
		/// The three attempts are independent; each service is hooked on the first creation event
		/// after it becomes available.
		/// </summary>
		private static void OnSystemInstanceCreated(object sender, EventArgs e)
		{
			TryAttachSystemInstance<IEngine11>(ref isEngineAttached, AttachEngineEvents);
			TryAttachSystemInstance<ILanguageModelManager15>(ref isLanguageModelManagerAttached, AttachLanguageModelManagerEvents);
			TryAttachSystemInstance<IObjectManager13>(ref isObjectManagerAttached, AttachObjectManagerEvents);
		}

		private static void TryAttachSystemInstance<TInterface>(ref bool isAttached, Action<TInterface> attachSystemInstances)
			where TInterface : class
		{
			if (isAttached)
			{
				return;
			}

			if (!ComponentMgr.IsSystemInstanceAvailable<TInterface>())
			{
				return;
			}

			// The flag is set only after the callback returns; if the callback throws, the flag
			// stays false and the next event tries again.
			TInterface engine = ComponentMgr.GetSystemInstance<TInterface>();
			attachSystemInstances.Invoke(engine);
			isAttached = true;
		}

		private static void AttachEngineEvents(IEngine11 engine)
		{
			// Keeps the engine in the static engine field, which is typed as IEngine.
			DebugLogging.engine = engine;

			// Executing, executed and exception events all feed LogCommand, which tells them apart
			// by their runtime type.
			ICommandManager7 commandMgr = (ICommandManager7)engine.CommandManager;
			commandMgr.CommandExecuting += (object s, CommandExecutingEventArgs e) => LogCommand(e);
			commandMgr.CommandExecuted += (object s, CommandExecutedEventArgs e) => LogCommand(e);
			commandMgr.CommandRaisedException += (object s, CommandExceptionEventArgs e) => LogCommand(e);

			// Each project that becomes primary gets handlers through LogProjectSwitch.
			engine.Projects.PrimaryProjectSwitched += LogProjectSwitch;
		}

		private static void AttachLanguageModelManagerEvents(ILanguageModelManager15 languageModelMgr)
		{
			languageModelMgr.BeforeCompile += (object s, CompileEventArgs e) => LogCompile("ap_lang_before_compile", e);
			languageModelMgr.AfterCompile += (object s, CompileEventArgs e) => LogCompile("ap_lang_after_compile", e);
			languageModelMgr.BeforeLocation += (object s, CompileEventArgs e) => LogCompile("ap_lang_before_location", e);
			languageModelMgr.AfterLocation += (object s, CompileEventArgs e) => LogCompile("ap_lang_after_location", e);
			languageModelMgr.AfterGenerateCode += (object s, CompileEventArgs e) => LogCompile("ap_lang_after_generate_code", e);
		}

		private static void AttachObjectManagerEvents(IObjectManager13 objectMgr)
		{
			// Added, modified, moved and renamed look up a stub by project handle and guid;
			// removed uses the event's MetaObject directly.
			objectMgr.ObjectAdded += (object s, ObjectEventArgs e) => LogObject("ap_obj_added", s, e.ProjectHandle, e.ObjectGuid);
			objectMgr.ObjectModified += (object s, ObjectModifiedEventArgs e) => LogObject("ap_obj_modified", s, e.ProjectHandle, e.ObjectGuid);
			objectMgr.ObjectMoved += (object s, ObjectMovedEventArgs e) => LogObject("ap_obj_moved", s, e.ProjectHandle, e.ObjectGuid);
			objectMgr.ObjectRemoved += (object s, ObjectRemovedEventArgs e) => LogObject("ap_obj_removed", e.MetaObject);
			objectMgr.ObjectRenamed += (object s, ObjectRenamedEventArgs e) => LogObject("ap_obj_renamed", s, e.ProjectHandle, e.ObjectGuid);
		}

		private static void LogObject(string tag, object sender, int projectHandle, Guid objectGuid)
		{
			// The sender must be an IObjectManager, or the cast throws.
			IMetaObjectStub objStub = ((IObjectManager)sender).GetMetaObjectStub(projectHandle, objectGuid);
			LogObject(tag, objStub);
		}

		private static void LogObject(string tag, IMetaObject metaObject, params LogProperty[] properties)
		{
			string name = metaObject.Name;
			// Uses the runtime type of the wrapped object, whereas the stub overload uses
			// stub.ObjectType.
			string typeName = metaObject.Object.GetType().Name;
			LogObject(tag, name, typeName, properties);
		}

		private static void LogObject(string tag, IMetaObjectStub stub)
		{
			string name = stub.Name;
			string typeName = stub.ObjectType.Name;
			LogObject(tag, name, typeName);
		}

		private static void LogObject(string tag, string name, string typeName, params LogProperty[] properties)
		{
		}

		/// <summary>
		/// GetCommandBatchArguments compares each command's guid against this value to decide
		/// whether to mask the arguments.
		/// </summary>
		private static readonly Guid LoginCommandGuid = Guid.Parse("{c0130d68-f78b-4e12-9c50-ac27371eea79}");

		private static void LogCompile(string tag, CompileEventArgs e)
		{
		}

		private static void LogCommand(AbstractCommandExecutionEventArgs e)
		{
			var commandType = e.Command.GetType().Name;
			// Null batch arguments become an empty array, so commandParameters is never null.
			var commandParameters = GetCommandBatchArguments(e) ?? Array.Empty<string>();

			// Only the three subscribed event types are accepted; any other subclass of
			// AbstractCommandExecutionEventArgs throws.
			if (!(e is CommandExceptionEventArgs)
				&& !(e is CommandExecutedEventArgs)
				&& !(e is CommandExecutingEventArgs))
			{
				throw new InvalidOperationException(
					$"No expected event of type '{e.GetType().FullName}'.");
			}
		}

		private static string[] GetCommandBatchArguments(AbstractCommandExecutionEventArgs e)
		{
			// The login command contains passwords and should not be
			// exposed through logging.
			if (e.CommandGuid == LoginCommandGuid)
			{
				// Always a single masked entry, however many arguments the command had.
				return new string[] { "******" };
			}
			else
			{
				return e.BatchArguments;
			}
		}

		/// <summary>
		/// Reads ComponentManager.Singleton on every access.
		/// </summary>
		private static ComponentManager ComponentMgr {
			get { return ComponentManager.Singleton; }
		}

		private static IEngine engine;

		private static void LogProjectSwitch(IProject oldProject, IProject newProject)
		{
			// newProject is null when no project becomes primary; otherwise both handlers are
			// added to the new project.
			if (newProject != null)
			{
				newProject.DirtyChanged += (IProject project) =>
				{
				};

				newProject.ActiveApplicationChanged += (IProject project) =>
				{
				};
			}
		}
	}
}
