using System.Collections.Generic;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using NextoSet;
using NextoSystem;
using NextoSystem.LanguageModel.Actions;

namespace Evsatro.DiagramEditor.Verifications
{
	/// <summary>
	/// Written from its callers (the after-code-generation actions the service initializer registers,
	/// as BeforeCompileActionsForNextoSystem runs the before-compile ones): after the code of an
	/// application is generated, the Nexto-system after-code-generation actions run in the order
	/// given, in a scope of its controller; on any other target nothing runs. Its type GUID and system
	/// interface name are chosen here (no file gives them).
	/// </summary>
	[TypeGuid("{3ffe40fb-8d57-42a0-85e4-49dfa33d956e}")]
	[SystemInterface("Evsatro.DiagramEditor.Verifications.AfterGenerateCodeActionsForNextoSystem")]
	internal class AfterGenerateCodeActionsForNextoSystem : ISystemInstanceRequiresInitialization
	{
		public void OnAllSystemInstancesAvailable()
		{
			AP.Deps.LanguageModelMgr.AfterGenerateCode += OnAfterGenerateCode;
		}

		private static void OnAfterGenerateCode(object sender, CompileEventArgs e)
		{
			var finder = AP.Deps.FinderFactory.CreateFromPrimaryProject(e.ApplicationGuid);
			// An application with no controller in the primary project has no scope to run in.
			if (finder.PlcDeviceStub == null)
			{
				return;
			}

			AP.Deps.RunReferencedScope.Execute(finder.PlcDeviceRef, services =>
				new NextoSystemTargetActions<IAfterGenerateCodeNextoSystemAction>(services.GetService<INextoFinder<INextoSystemTag>>(), services.GetService<IReadOnlyList<IAfterGenerateCodeNextoSystemAction>>(), action => action.Execute()).Execute());
		}
	}
}
