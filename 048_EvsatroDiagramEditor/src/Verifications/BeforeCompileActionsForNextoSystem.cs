using System.Collections.Generic;
using _3S.ElreVia.Core.Components;
using CdsObjectsHelper.Verifications;
using NextoSet;
using NextoSystem;
using NextoSystem.LanguageModel.Actions;

namespace Evsatro.DiagramEditor.Verifications
{
	/// <summary>
	/// The compile's step for a Nexto-system target: before each compile the Nexto-system
	/// before-compile actions run in the order given, in a scope of the compiled controller; on any
	/// other target nothing runs.
	/// </summary>
	[TypeGuid("{f5d7cb2f-5e5e-49a6-a158-90dbbe68aada}")]
	internal class BeforeCompileActionsForNextoSystem : IOnBeforeCompileVerifier
	{
		public void VerifyBeforeCompile(CdsObjectsHelper.Verifications.IVerifyContext context)
		{
			// A compile with no controller in the primary project has no scope to run in.
			if (context.Finder.PlcDeviceStub == null)
			{
				return;
			}

			AP.Deps.RunReferencedScope.Execute(context.Finder.PlcDeviceRef, services =>
				new NextoSystemTargetActions<IBeforeCompileNextoSystemAction>(services.GetService<INextoFinder<INextoSystemTag>>(), services.GetService<IReadOnlyList<IBeforeCompileNextoSystemAction>>(), action => action.Execute()).Execute());
		}
	}
}
