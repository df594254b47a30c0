/*
 * Delegate taking no arguments that returns the current WizardOptions on demand.
 */
using Evsatro.Forms.Wizard;

namespace Evsatro.DiagramEditor.Plugin.Wizard
{
    public delegate WizardOptions WizardOptionsProvider();
}
