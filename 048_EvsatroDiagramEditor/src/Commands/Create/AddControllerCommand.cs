/*
 * Provides the "add controller" command, which borrows the host's add-device command for its
 * category, icons and UI hooks, and adds a controller to the primary project from a wizard result.
 * CreateBatchArguments runs the wizard dialog and turns its XML result into text. ExecuteBatch
 * takes that text back as its single argument, parses it, and passes it with the primary project's
 * handle to the add-target service. The wrapped command pair is looked up lazily, so the
 * constructor never touches the command manager. Enablement needs a primary project whose active
 * application is not Guid.Empty. Visibility needs that too, and also the multiple-target-devices
 * option.
 */
using CommunityToolkit.Diagnostics;
using System;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Messages;
using TargetWizard.Services;
using Evsatro.Utilities;
using IEngine = _3S.ElreVia.Core.IEngine;

namespace Evsatro.DiagramEditor.Commands.Create
{
	[TypeGuid("{2C8D8018-A524-4E12-97E0-FC7EE5819B38}")]
	internal class AddControllerCommand : IStandardCommand
	{
		/// <summary>
		/// Holds the host command and its customized counterpart for the add-device GUID. They are
		/// built on first use of Command or Customized, and Lazy's default mode builds them once
		/// even across threads.
		/// </summary>
		private readonly Lazy<(ICommand Command, ICustomizedCommand Customized)> lazyCommands;
		private readonly IAddTarget addTarget;
		private readonly IOpenWizardDialog openWizardDialog;
		private readonly _3S.ElreVia.Core.IProjects projects;
		private readonly IBoolOption allowMultipleTargetDevices;

		public string[] BatchCommand { get; } = { "add", "controller" };

		/// <summary>
		/// Fills in the dependencies from AP.Deps and the configuration option, then delegates to
		/// the injecting constructor.
		/// </summary>
		public AddControllerCommand()
			: this(AP.Deps.AddTarget, AP.Deps.Engine, AP.Deps.OpenWizardDialog, Evsatro.Utilities.ConfigurationOptions.AllowMultipleTargetDevices)
		{
		}

		public AddControllerCommand(IAddTarget addTarget, _3S.ElreVia.Core.IEngine engine, IOpenWizardDialog openWizardDialog, IBoolOption allowMultipleTargetDevices)
		{
			Guard.IsNotNull(addTarget, nameof(addTarget));
			Guard.IsNotNull(engine, nameof(engine));
			Guard.IsNotNull(openWizardDialog, nameof(openWizardDialog));
			Guard.IsNotNull(allowMultipleTargetDevices, nameof(allowMultipleTargetDevices));

			this.addTarget = addTarget;
			this.allowMultipleTargetDevices = allowMultipleTargetDevices;
			this.openWizardDialog = openWizardDialog;
			projects = engine.Projects;
			// Only the command manager is kept from the engine. It is captured by the lambda so
			// that GetCommands runs later, on first access.
			var commandManager = engine.CommandManager;
			lazyCommands = new Lazy<(ICommand Command, ICustomizedCommand Customized)>(() => GetCommands(commandManager));
		}

		public Guid Category => Command.Category;

		public string Name => StringsLocal.AddControllerCommand_Name;

		public string Description => StringsLocal.AddControllerCommand_Description;

		public string ToolTipText => StringsLocal.AddControllerCommand_ToolTipText;

		public Icon SmallIcon => Customized.GetSmallIcon(Command);

		public Icon LargeIcon => Customized.GetLargeIcon(Command);

		public bool Enabled => IsControllerProject;

		private ICommand Command => lazyCommands.Value.Command;

		private ICustomizedCommand Customized => lazyCommands.Value.Customized;

		private _3S.ElreVia.Core.IProject PrimaryProject => projects.PrimaryProject;

		/// <summary>
		/// The property pattern gives false for a null primary project, so callers need not check
		/// it first.
		/// </summary>
		private bool IsControllerProject => PrimaryProject is { } project && project.ActiveApplication != Guid.Empty;

		public void AddedToUI()
		{
			Customized.AddedToUI(Command);
		}

		public void RemovedFromUI()
		{
			Customized.RemovedFromUI(Command);
		}

		public bool IsVisible(bool bContextMenu)
		{
			// The option and project checks run before Command is touched, so a hidden command
			// never triggers the lazy lookup.
			if (!allowMultipleTargetDevices.Value) return false;
			if (!IsControllerProject) return false;
			// Outside a context menu the two checks above are enough. In a context menu the
			// wrapped command must also be visible and no node may be selected.
			if (!bContextMenu) return true;
			if (!Command.IsVisible(bContextMenu)) return false;
			return PrimaryProject.SelectedSVNodes.FirstOrDefault() == null;
		}

		public string[] CreateBatchArguments()
		{
			var wizardResult = openWizardDialog.Execute();
			if (wizardResult == null) return null;
			// The XDocument is converted to text so it can travel as the one batch argument. A
			// null wizard result yields null instead.
			var wizardResultXmlString = wizardResult.ToString();
			return new[] { wizardResultXmlString };
		}

		public void ExecuteBatch(string[] arguments)
		{
			// Exactly one argument is accepted. A null array counts as zero and raises the too-few
			// exception.
			var minArgCount = 1;
			var argCount = arguments?.Length ?? 0;
			if (argCount < minArgCount) throw new BatchTooFewArgumentsException(BatchCommand, argCount, minArgCount);
			if (argCount > minArgCount) throw new BatchTooManyArgumentsException(BatchCommand, argCount, minArgCount);

			var projectHandle = PrimaryProject.Handle;
			// XDocument.Parse throws XmlException if the text is not well-formed XML.
			var wizardResult = XDocument.Parse(arguments[0]);
			addTarget.Execute(projectHandle, wizardResult);
		}

		private static (ICommand Command, ICustomizedCommand Customized) GetCommands(ICommandManager commandManager)
		{
			// The cast throws InvalidCastException if the manager does not implement
			// ICommandManager9.
			var extended = (ICommandManager9)commandManager;
			var commandGuid = CodeBase.Guids.CommandGuids.AddDeviceCommandGuid;
			var command = extended.GetCommand(commandGuid);
			var customized = extended.GetCustomizedCommand(commandGuid);
			return (command, customized);
		}

		// BATCH-COMMAND:  add controller
		//
		// DESCRIPTION:    Add controller command
		//
		// ARGUMENTS:      1. Wizard result as XML text
	}
}
