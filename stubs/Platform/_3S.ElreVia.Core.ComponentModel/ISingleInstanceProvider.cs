// Stand-in for the host platform: creates a new instance on each call.
namespace _3S.ElreVia.Core.ComponentModel
{
    public interface ISingleInstanceProvider<T>
    {
        T Create();

        /// <summary>The type guid of the class the provider creates.</summary>
        System.Guid TypeGuid { get; }
    }
}
