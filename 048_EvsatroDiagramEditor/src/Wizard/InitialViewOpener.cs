/*
 * Opens editor views once the wizard has finished. It does so only when the wizard features report
 * that the program should be opened for the chosen options. It first opens the program POU found
 * under the reference stub, then the PLC device. With cluster redundancy on, the POU opened is
 * "ActivePrg" instead of "UserPrg".
 */
namespace Evsatro.DiagramEditor.Wizard
{
	using CodeObject;
	using _3S.ElreVia.Core.Objects;
	using static Evsatro.DiagramEditor.AP;
	using Evsatro.Devices.Wizard;
	using Evsatro.Forms.Wizard;

	public class InitialViewOpener
	{
		public InitialViewOpener(WizardFeatures wizardFeatures, WizardOptions wizardOptions)
		{
			this.WizardFeatures = wizardFeatures;
			this.WizardOptions = wizardOptions;
		}

		WizardFeatures WizardFeatures { get; set; }

		WizardOptions WizardOptions { get; set; }

		public void OpenInitialViews(IMetaObjectStub referenceStub)
		{
			if (this.NeedOpenInitialViews())
			{
				OpenViews(referenceStub);
			}
		}

		private void OpenViews(IMetaObjectStub referenceStub)
		{
			var userprgpou = Finder.GetPouFrom(referenceStub, this.GetPouNameToOpenView());

			// A missing POU only skips its own view, and the PLC device view below is still
			// opened.
			if (userprgpou != null)
			{
				var frame = Deps.Engine.Frame;
				frame.OpenEditorView(userprgpou, System.Guid.Empty, null);
			}

			var plcDevice = Finder.GetPlcDeviceFrom(referenceStub);

			var frame2 = Deps.Engine.Frame;
			frame2.OpenEditorView(plcDevice, System.Guid.Empty, null);
		}

		private bool NeedOpenInitialViews()
		{
			return this.WizardFeatures.IsOpenProgram(this.WizardOptions);
		}

		/// <summary>
		/// Redundancy disabled gives "UserPrg"; enabled gives "ActivePrg".
		/// </summary>
		private string GetPouNameToOpenView()
		{
            if (!WizardOptions.IsClusterRedundancyEnable)
            {
				return "UserPrg";
            }
            else
            {
				return "ActivePrg";
            }
        }

	}
}
