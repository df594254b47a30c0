namespace Evsatro.DiagramEditor.Wizard.Programs
{
    using global::_3S.ElreVia.Core.Device;
    using global::TargetWizard.Programs;

    /// <summary>
    /// Add system programs like a diagnostic manager or online file manager.
    /// </summary>
    public interface INextoSystemProgramsInitializer
    {
        /// <summary>
        /// Adds the system programs for the target to the builder.
        /// </summary>
        void Initialize(IDeviceIdentification targetIdentification, IProgramsBuilder builder);
    }
}
