namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Written from its caller (the download of the user management's files): whether the
    /// visualisation's user list goes to the device with the download. NeverDownload: only when the
    /// user agrees; AutomaticDownload: always; Never: only where the device has no user file yet and
    /// the user agrees.
    /// </summary>
    internal enum VisuUserDataDownload
    {
        NeverDownload,
        AutomaticDownload,
        Never
    }
}
