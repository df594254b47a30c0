using _3S.ElreVia.Core.Objects;
using System;
using System.Diagnostics.CodeAnalysis;

namespace SafetySupport
{
    /// <summary>
    /// Defines a global component manager (single instance per CODESYS Development System instance) that provides
    /// common APIs for managing those of this plugins objects that have been imported and therefore may be in the process
    /// of being modified.
    /// </summary>
    public interface IObjectsImportedManager
    {
        /// <summary>
        /// Gets a value indicating whether a project import is currently in progress.
        /// </summary>
        bool IsImportingSafetyProject { get; }

        /// <summary>
        /// Gets a value indicating whether any of this plugins objects have been imported.
        /// </summary>
        /// <remarks>
        /// An object is imported if <see cref="IObjectsImportedManager.IsObjectImported(IMetaObjectStub)"/> returns <c>true</c>.
        /// </remarks>
        bool AreObjectsImported { get; }

        /// <summary>
        /// Determines whether the object with the specified GUID in the the specified project is imported.
        /// </summary>
        /// <param name="projectHandle">The handle of the project.</param>
        /// <param name="objectGuid">The GUID of the object.</param>
        /// <returns><c>true</c> if the object is imported; otherwise, <c>false</c>.</returns>
        bool IsObjectImported(int projectHandle, Guid objectGuid);

        /// <summary>
        /// Determines whether the object represented by the specified meta-object stub is imported.
        /// </summary>
        /// <param name="stub">The meta-object stub.</param>
        /// <returns><c>true</c> if the object is imported; otherwise, <c>false</c>.</returns>
        bool IsObjectImported(IMetaObjectStub stub);

        /// <summary>
        /// Determines whether the specified meta-object is imported.
        /// </summary>
        /// <param name="metaObject">The meta-object.</param>
        /// <returns><c>true</c> if the object is imported; otherwise, <c>false</c>.</returns>
        bool IsObjectImported(IMetaObject metaObject);

        /// <summary>
        /// Immediately suspends all imported objects of this plugin.
        /// </summary>
        void SuspendAll();

        /// <summary>
        /// Resumes all imported objects of this plugin.
        /// </summary>
        void ResumeAll();

        /// <summary>
        /// Immediately suspends recalculation and message processing related to the specified objects.
        /// Unspecified objects will remain in their current suspend state.
        /// </summary>
        /// <param name="objectGuids">The guids of the objects to suspend.</param>
        /// <exception cref="ArgumentException">Thrown if <paramref name="objectGuids"/> is <c>null</c> or empty.</exception>
        void Suspend(params Guid[] objectGuids);

        /// <summary>
        /// Resumes recalculation and message processing related to objects that have been suspended using <see cref="IObjectsImportedManager.Suspend(Guid[])" />.
        /// </summary>
        /// <param name="objectGuids">The guids of the objects to resume.</param>
        /// <exception cref="ArgumentException">Thrown if <paramref name="objectGuids"/> is <c>null</c> or empty.</exception>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", Justification = "TODO: Fix and remove this when possible.")]
        void Resume(params Guid[] objectGuids);

        /// <summary>
        /// Gets the object with the specified GUID in the specified project to modify.
        /// </summary>
        /// <param name="projectHandle">The handle of the project.</param>
        /// <param name="objectGuid">The GUID of the object.</param>
        /// <returns>The object to modify.</returns>
        /// <exception cref="ArgumentException">Thrown if <paramref name="objectGuid"/> is <c>null</c> or empty.</exception>
        /// <remarks>
        /// When developing a plugin for CODESYS, a common pattern is to take a copy of an object, modify the copy, and
        /// then replace the object with the modified copy. This is typical when itterating over configuration data and
        /// when reacting to a change to some upstream object.
        /// 
        /// In situations where the plugin in development guarentees that the copy of the object being modified will replace
        /// the object (ie the only scenario that comes to mind is which an object stub is find/replaced maually) common objects
        /// like string lists and lists of things that have been imported by this manager do not need to be copied. The actual
        /// object can be modified directly. This is because the copy would have been discarded, anyway, so there is no benefit
        /// to copying the object while also introducing a resource overhead from creating the copy.
        /// 
        /// In all other situations where a copy of the object must be modified, this method is equivalent to simply calling
        /// "GetObject(projectHandle, objectGuid, true).CreateEditableCopy()". If the object is not imported by this manager,
        /// <see cref="IMetaObject.CreateEditableCopy"/> is not called. Additionally and as a positive side effect of using
        /// this method, if the GUID of the meta-object has changed (for reasons currently unknown to the author), the expected
        /// object is still returned.
        /// </remarks>
        IMetaObject GetObjectToModify(int projectHandle, Guid objectGuid);

        /// <summary>
        /// Gets the object represented by the specified meta-object stub to modify.
        /// </summary>
        /// <param name="stub">The meta-object stub.</param>
        /// <returns>The meta-object to modify.</returns>
        /// <remarks>
        /// <para>
        /// For more information, see the remarks of <see cref="IObjectsImportedManager.GetObjectToModify(int,Guid)"/>.
        /// </para>
        /// <para>
        /// This method is equivalent to simply calling "stub.GetObject().CreateEditableCopy()". If the object is not
        /// imported by this manager, <see cref="IMetaObject.CreateEditableCopy"/> is not called.
        /// </para>
        /// </remarks>
        IMetaObject GetObjectToModify(IMetaObjectStub stub);

        /// <summary>
        /// Gets the specified meta-object to modify.
        /// </summary>
        /// <param name="metaObject">The meta-object.</param>
        /// <returns>The meta-object to modify.</returns>
        /// <remarks>
        /// <para>
        /// For more information, see the remarks of <see cref="IObjectsImportedManager.GetObjectToModify(int,Guid)"/>.
        /// </para>
        /// <para>
        /// This method is equivalent to simply calling "metaObject.CreateEditableCopy()" and then only if the object is imported.
        /// If the object is not imported by this manager, <see cref="IMetaObject.CreateEditableCopy"/> is not called.
        /// </para>
        /// </remarks>
        IMetaObject GetObjectToModify(IMetaObject metaObject);

        /// <summary>
        /// Deletes the imported safety objects from the project.
        /// </summary>
        void DeleteSafetyObjectsImported();
    }
}
