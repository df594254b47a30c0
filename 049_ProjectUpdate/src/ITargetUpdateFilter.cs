namespace ProjectUpdate
{
    public interface ITargetUpdateFilter
    {
    }
}
