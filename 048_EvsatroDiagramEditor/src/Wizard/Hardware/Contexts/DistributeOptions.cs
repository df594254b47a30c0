/*
 * Flag options for module distribution; because of [Flags] they combine with bitwise OR, and None
 * is zero, so an empty set equals None and each option is tested by its own bit.
 */
using System;

namespace Evsatro.DiagramEditor.Wizard.Hardware.Contexts
{
    [Flags]
    public enum DistributeOptions
    {
        None = 0,
        UseExtendedSuppliedCurrent = 1
    }
}
