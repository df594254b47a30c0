namespace Evsatro.DiagramEditor.Wizard.TargetProfile.Services
{
    using global::_3S.ElreVia.Core.Objects;

    /// <summary>
    /// Service that inform if the project was created to a existing Target Profile.
    /// </summary>
    public interface IGetTargetProfileKindFrom
    {
        /// <summary>
        /// Gets the kind of the TargetProfile compatible with from the referenced project.
        /// </summary>
        /// <param name="referenceStub">Stub from the project, maybe a library or the main project.</param>
        /// <returns>TargetProfileKind</returns>
        TargetProfileKind Execute(IMetaObjectStub referenceStub);
    }
}
