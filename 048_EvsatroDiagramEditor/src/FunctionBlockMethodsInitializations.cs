using CodeBase;
using System;
using System.Globalization;
using Evsatro.Devices;
using Evsatro.Resources;
using Evsatro.Utilities;
using _3S.ElreVia;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;

namespace Evsatro.DiagramEditor
{
	using Evsatro.Devices.Configurations.Helpers;
	using Evsatro.Devices.FunctionBlocks;
	using CodeObject;

	/// <summary>
	/// This class initializes all the function block callbacks like Execute_All_VFInit.
	/// This should be in plugin and not in executable.
	/// </summary>
	[TypeGuid("{bc25e06f-5113-4f94-aa4c-67f0a926d84a}")]
	[SystemInterface("Evsatro.DiagramEditor.FunctionBlockMethodsInitializations")]
	public class FunctionBlockMethodsInitializations : ISystemInstanceRequiresInitialization
	{
		/// <summary>
		/// IEC names are case-insensitive, so the reserved-name check ignores case: a differently
		/// cased name such as "gvlvfinit" is blocked as well.
		/// </summary>
		static readonly StringComparer StrCmp = System.StringComparer.OrdinalIgnoreCase;

		#region ISystemInstanceRequiresInitialization Members
		/// <summary>
		/// This method will be called when all ObjectsMgr's are registered.
		/// </summary>
		public void OnAllSystemInstancesAvailable()
		{
			// Renaming and adding are both hooked so a reserved name can reach the project neither
			// by creating an object nor by renaming an existing one.
			AP.Deps.ObjectMgr.ObjectRenaming += OnObjectRenaming;
			AP.Deps.ObjectMgr.ObjectAdding += ObjectMgr_ObjectAdding;

			// Both compile events are subscribed; OnBeforeCompile puts the generated models in
			// place before the build, and OnAfterCompile registers the function model again once
			// the build is done.
			AP.Deps.EventMgr.AfterCompile += OnAfterCompile;
			AP.Deps.EventMgr.BeforeCompile += OnBeforeCompile;
		}

		// Method determines if object name is a reserved name for the function block method.
		[Obsolete("MULTI-TARGET.")]
		static bool IsCancelOperation(Int32 projectHandle, String objectName, out String reason)
		{
			// Null means "allow"; the method's result comes only from whether a reason was set.
			reason = null;
			if (CoDeSysDeviceHelper.HasNextoPlcDevice(projectHandle))
			{
				if (StrCmp.Equals(objectName, "FB_Execute_All_VFinit") || StrCmp.Equals(objectName, "GvlVFInit"))
				{
					// When CommonCode.IsSystemImportFBInit is set, the reserved names are
					// accepted, so these objects can be created by that import path.
					if (!CommonCode.IsSystemImportFBInit)
					{
						reason = String.Format(CultureInfo.InvariantCulture,
											   Evsatro.Resources.Strings.FunctionBlockMethodsInitialization_NameReserved, objectName, ProductOEMCustomization.Name);
					}
				}
			}
			return reason != null;
		}
		// Method registers all the callback methods to the system when the inMemoryAssembly
		// get (re)generated.
		void OnAfterCompile(Object sender, CompileEventArgs e)
		{
			var _activeProject = AP.Deps.Engine.Projects.PrimaryProject;
			// An empty application Guid means there is no application to generate code for, so
			// nothing is registered.
			if (CoDeSysDeviceHelper.GetNextoPlcDevice(_activeProject, false) != null && e.ApplicationGuid != Guid.Empty)
			{
				AP.Deps.LanguageModelMgr.PutLanguageModel(
					FunctionLanguageModelFactory.Create(_activeProject.Handle, e.ApplicationGuid), true);
			}
		}

		// Method registers all the callback methods to the system before the
		// inMemoryAssembly gets (re)generated.
		void OnBeforeCompile(Object sender, CompileEventArgs e)
		{
			// Only a project containing this PLC device gets the generated models; any other
			// project compiles without them.
			var nextoDevice = CoDeSysDeviceHelper.GetNextoPlcDeviceStub(AP.PrimaryProject);

			if (nextoDevice != null && e.ApplicationGuid != Guid.Empty)
			{
				var projectHandle = nextoDevice.ProjectHandle;

				var deviceIdentification = nextoDevice.GetDeviceIdentification();

				AP.Deps.LanguageModelMgr.PutLanguageModel(
					FunctionLanguageModelFactory.Create(projectHandle, e.ApplicationGuid), true);

				// The language models are put in a fixed order: the function model, then the init
				// model, then the redundancy callback only for redundant projects.
				AP.Deps.LanguageModelMgr.PutLanguageModel(
					ExecuteAllVFInitLanguageModelFactory.Create(nextoDevice, e.ApplicationGuid), true);

				if (RedundancyHelper.IsRedundant(projectHandle))
				{
					AP.Deps.LanguageModelMgr.PutLanguageModel(
						CallbackVfInitFactory.Create(nextoDevice, e.ApplicationGuid), true);
				}
			}
		}

		// Method is registered to "ObjectAdding" event to invalidate the newly added object name,
		// if it is the reserved name for the function block method.
		void ObjectMgr_ObjectAdding(Object sender, ObjectAddingEventArgs e)
		{
			String reason;
			// A cancelled add is rejected with the message text from IsCancelOperation.
			if (IsCancelOperation(e.ProjectHandle, e.Name, out reason))
			{
				e.Cancel(new CancelException(reason));
			}
		}
		// Method is registered to "ObjectRenaming" event to invalidate the newly added object name,
		// if it is the reserved name for the function block method.
		void OnObjectRenaming(Object sender, ObjectRenamingEventArgs e)
		{
			String reason;
			// The new name is checked here, not the old one, so renaming an object away from a
			// reserved name is allowed.
			if (IsCancelOperation(e.ProjectHandle, e.NewName, out reason))
			{
				e.Cancel(new CancelException(reason));
			}
		}
		#endregion
	}
}
