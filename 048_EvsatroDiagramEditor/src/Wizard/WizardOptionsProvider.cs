/*
 * Declares a parameterless delegate type through which callers obtain a WizardOptions instance.
 */
using Evsatro.Devices.Wizard;

namespace Evsatro.DiagramEditor.Wizard
{
    public delegate WizardOptions WizardOptionsProvider();
}
