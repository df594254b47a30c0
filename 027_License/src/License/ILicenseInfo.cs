namespace License
{
    /// <summary>
    /// The licence information service other parts inject.
    /// </summary>
    public interface ILicenseInfo
    {
    }
}
