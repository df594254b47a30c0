namespace Evsatro.DiagramEditor
{
    using System;
    using global::_3S.ElreVia.Core.Objects;

    /// <summary>
    /// Hooks that let add-ins react to project changes and pause the diagram editor while they work
    /// on the project.
    /// </summary>
    public interface IBehavioralHooks
    {
        /// <summary>
        /// Raised by SendProjectUpdated with the stub of the project or library that changed.
        /// </summary>
        event EventHandler<IMetaObjectStub> ProjectUpdated;

        /// <summary>
        ///  Benutzung des Net zum Login
        /// </summary>
        NetChannelEnum SelectedNetToLoginCheck { get; set; }

        /// <summary>
        ///  Benutzung des Net zum Diagnosetool
        /// </summary>
        NetChannelEnum SelectedNetToDiagnosticsExplorer { get; set; }

        /// <summary>
        /// True while the project wizard is running; callers can use it to skip interactive steps.
        /// </summary>
        bool IsWizard { get; }

        bool IsNoUI { get; }

        /// <summary>
        /// Raises ProjectUpdated for the given stub.
        /// </summary>
        void SendProjectUpdated(IMetaObjectStub referenceStub);
        /// <summary>
        /// Calls to Suspend and Resume are meant to be paired, with Resume called after the batch
        /// of changes that Suspend was guarding.
        /// </summary>
        void SuspendDiagramEditor();
        void ResumeDiagramEditor();

        /// <summary>
        /// Tells that the new-project wizard has finished creating its project (sender: the wizard).
        /// </summary>
        void SendWizardProjectCompleted(object sender);
    }
}
