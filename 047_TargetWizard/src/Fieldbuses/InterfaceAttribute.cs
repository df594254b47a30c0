using System;

namespace TargetWizard.Fieldbuses
{
    /// <summary>
    /// Marks an interface that plug-ins receive from the wizard.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface)]
    public sealed class InterfaceAttribute : Attribute
    {
    }
}
