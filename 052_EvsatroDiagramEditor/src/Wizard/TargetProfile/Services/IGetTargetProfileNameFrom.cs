namespace Evsatro.DiagramEditor.Wizard.TargetProfile.Services
{
    using global::_3S.ElreVia.Core.Objects;

    /// <summary>
    /// Gets the profile name by a referenced project.
    /// </summary>
    public interface IGetTargetProfileNameFrom
    {
        /// <summary>
        ///     Gets the name of the TargetProfile compatible with from the referenced project.
        /// </summary>
        /// <param name="referenceStub">Stub from the project, maybe a library or the main project.</param>
        /// <returns>TargetProfile compatible</returns>
        string Execute(IMetaObjectStub referenceStub);
    }
}
