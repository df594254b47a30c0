/*
 * Finds the wizard control that contains a given control by walking up its parent chain.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Evsatro.Forms.BaseForms.Wizard;

namespace Evsatro.Forms.Wizard
{
	/// <summary>
	///     Provides extension methods for WizardPage.
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
	public static class WizardPageExtended
	{
		[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
		public static WizardControl GetWizardControl(this IWizardPage wiz, Control control)
		{
			if (control is WizardControl wizardControl1)
			{
				return wizardControl1;
			}

			// The recursion ends at the first WizardControl found, or returns null once the chain
			// passes the top-level control without finding one.
			return control != null ? GetWizardControl(wiz, control.Parent) : null;
		}
	}
}
