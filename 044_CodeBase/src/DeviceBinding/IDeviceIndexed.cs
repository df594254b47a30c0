namespace CodeBase.DeviceBinding
{
    /// <summary>
    /// A binding that stands for one entry of a parameter list (see
    /// <see cref="ParametersListHeaderAttribute"/>): the entry's parameter is the list's first
    /// parameter plus <see cref="Index"/>.
    /// </summary>
    public interface IDeviceIndexed
    {
        int Index { get; set; }
    }
}
