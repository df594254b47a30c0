using System;
using _3S.ElreVia.Core.Objects;

namespace Protocols.PreventModification
{
    /// <summary>
    /// Guards objects the product writes itself against the user's modification; the product
    /// suspends the guard of an object while it writes it.
    /// </summary>
    public interface IPreventObjectModification
    {
        void Suspend(Guid objectGuid);

        void Resume(Guid objectGuid);

        void ResumeAll();

        /// <summary>Suspends the guard of every object until <see cref="ResumeAll"/>.</summary>
        void SuspendAll();

        /// <summary>
        /// Guards the objects of the type that the predicate accepts (every one where it is null)
        /// against the given modifications.
        /// </summary>
        void Add(Type objectType, ModificationOption options, Predicate<IMetaObjectStub> predicate);

        /// <summary>Removes every guard that was added.</summary>
        void ResetAllProtections();

        /// <summary>Puts the guards added in force for every object: suspensions end (048's PreventModificationService calls it after adding its guards).</summary>
        void Start();
    }

    /// <summary>A plug-in's override of the modification an object allows.</summary>
    public interface IOverridePreventModification
    {
    }

    /// <summary>The former form of <see cref="IOverridePreventModification"/>, kept to open old projects.</summary>
    [Obsolete("Legacy code. It was kept only to allow opening of old projects.")]
    public interface IOverridePreventModificationProperty
    {
    }
}
