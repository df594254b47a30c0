namespace CodeDependency
{
    /// <summary>
    /// A value made when it is first read.
    /// </summary>
    public interface ILazy<out T>
    {
        T Value { get; }
    }
}
