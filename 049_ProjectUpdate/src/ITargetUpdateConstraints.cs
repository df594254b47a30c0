namespace ProjectUpdate
{
    public interface ITargetUpdateConstraints
    {
    }
}
