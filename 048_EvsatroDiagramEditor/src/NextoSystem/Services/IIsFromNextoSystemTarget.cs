namespace NextoSystem.Services
{
    public interface IIsFromNextoSystemTarget
    {
    }
}
