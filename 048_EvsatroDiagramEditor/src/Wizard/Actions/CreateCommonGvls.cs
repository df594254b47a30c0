/*
 * Wizard action that creates three user GVLs, Qualities, ReqDiagnostics and Disables, in that
 * order.
 */
using CommunityToolkit.Diagnostics;
using NextoSystem.Wizard.Actions;
using CdsObjectsHelper.Gvls.Services;

namespace Evsatro.DiagramEditor.Wizard.Actions
{
	internal class CreateCommonGvls : INextoSystemTargetWizardAction
	{
		private readonly IAddNewGvlToProject addNewGvlToProject;

		public CreateCommonGvls(IAddNewGvlToProject addNewGvlToProject)
		{
			Guard.IsNotNull(addNewGvlToProject, nameof(addNewGvlToProject));
			this.addNewGvlToProject = addNewGvlToProject;
		}

		public void Execute()
		{
			addNewGvlToProject.Execute("UserGVLs", "Qualities");
			addNewGvlToProject.Execute("UserGVLs", "ReqDiagnostics");
			addNewGvlToProject.Execute("UserGVLs", "Disables");
		}
	}
}
