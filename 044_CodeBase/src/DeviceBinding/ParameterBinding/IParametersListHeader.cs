namespace CodeBase.DeviceBinding.ParameterBinding
{
    /// <summary>
    /// The header of a parameter list: the first entry's parameter id, the number of entries and
    /// the parameter that gives an entry's default.
    /// </summary>
    public interface IParametersListHeader
    {
        long FirstParameterId { get; }

        int MaxCount { get; }

        long DefaultParameterId { get; }
    }
}
