namespace Protocols.PreventModification
{
    using System;

    /// <summary>
    /// The system instance that guards generated objects against user edits. Suspend lifts the
    /// guard for one object until Resume (or ResumeAll) puts it back.
    /// </summary>
    public interface IPreventObjectModification
    {
        void Suspend(Guid objectGuid);

        void Resume(Guid objectGuid);

        void ResumeAll();
    }
}
