/*
 * Builds an I/O configuration target from a target family Guid and zero or more module family
 * keys.
 */
namespace Evsatro.DiagramEditor.Wizard.IoConfiguration
{
    using System;

    public interface IIoConfigurationVickieFactory
    {
        IIoConfigurationTarget CreateIoConfigurationTarget(Guid targetFamily, params string[] moduleFamilyKeys);
    }
}
