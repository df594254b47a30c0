namespace CodeBase.DeviceBinding
{
    /// <summary>
    /// A binding whose property setters reload other values, which can be held off while its
    /// properties are filled.
    /// </summary>
    public interface IPropertyReload
    {
        void SuspendReload();

        void ResumeReload();
    }
}
