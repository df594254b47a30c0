/*
 * After the wizard finishes, opens the PLC device editor, then the editor of the main program,
 * preferring ActivePrg over UserPrg.
 */
using _3S.ElreVia.Core.Objects;
using CdsObjectsHelper.Objects;
using _3S.ElreVia.Core.Views;
using CommunityToolkit.Diagnostics;
using NextoSystem.Wizard.Actions;
using System;

namespace Evsatro.DiagramEditor.Wizard.Actions
{
	internal class OpenViewsAfterWizard : INextoSystemWizardAfterAction, TargetWizard.ITargetWizardAfterAction
	{
		private readonly IFinder finder;
		private readonly IFrame frame;

		public OpenViewsAfterWizard(IFinder finder, IFrame frame)
		{
			Guard.IsNotNull(finder, nameof(finder));
			Guard.IsNotNull(frame, nameof(frame));
			this.finder = finder;
			this.frame = frame;
		}

		public void Execute()
		{
			var plcStub = finder.PlcDeviceStub;
			frame.OpenEditorView(plcStub, Guid.Empty, null);

			// When neither POU exists, Execute returns and only the device view stays open.
			var mainPouStub = finder.GetPou("ActivePrg") ?? finder.GetPou("UserPrg");
			if (mainPouStub == null) { return; }

			frame.OpenEditorView(mainPouStub, Guid.Empty, null);
		}
	}
}
