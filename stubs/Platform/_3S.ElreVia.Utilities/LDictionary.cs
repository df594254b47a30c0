// Stand-in for the host platform: a dictionary that keeps the order in which keys were added.
namespace _3S.ElreVia.Utilities
{
    public class LDictionary<TKey, TValue>
    {
    }
}
