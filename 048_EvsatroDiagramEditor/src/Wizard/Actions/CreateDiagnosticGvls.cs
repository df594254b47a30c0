/*
 * Switches on separate diagnostic variables in the project, then creates one SystemGVLs GVL for
 * each diagnostic GVL name read from the reference stub.
 */
using CommunityToolkit.Diagnostics;
using CdsObjectsHelper.Objects;
using Protocols.Diagnostic;
using CdsObjectsHelper.Gvls.Services;
using NextoSystem.Wizard.Actions;

namespace Evsatro.DiagramEditor.Wizard.Actions
{
	internal class CreateDiagnosticGvls : INextoSystemTargetWizardAction
	{
		private readonly IFinder finder;
		private readonly IAddNewGvlToProject addNewGvlToProject;
		private readonly IStoreDiagnosticVariable storeDiagnosticVariable;

		public CreateDiagnosticGvls(
			IFinder finder,
			IAddNewGvlToProject addNewGvlToProject,
			IStoreDiagnosticVariable storeDiagnosticVariable)
		{
			Guard.IsNotNull(finder, nameof(finder));
			Guard.IsNotNull(addNewGvlToProject, nameof(addNewGvlToProject));
			Guard.IsNotNull(storeDiagnosticVariable, nameof(storeDiagnosticVariable));
			this.finder = finder;
			this.addNewGvlToProject = addNewGvlToProject;
			this.storeDiagnosticVariable = storeDiagnosticVariable;
		}

		[System.Obsolete("MULTI-TARGET.")]
		public void Execute()
		{
			// This flag is set before any names are read, and it stays set even when no GVL gets
			// created.
			storeDiagnosticVariable.SetIsSeparateDiagnosticVariablesToProject(true);
			var referenceStub = finder.ReferenceStub;
			// An empty name list creates no GVL.
			foreach (var gvl in storeDiagnosticVariable.GetDiagnosticVariablesGvlNamesFrom(referenceStub))
			{
				addNewGvlToProject.Execute("SystemGVLs", gvl);
			}
		}
	}
}
