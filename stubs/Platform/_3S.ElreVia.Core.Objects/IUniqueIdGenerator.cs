// Stand-in for the host platform: the generator of ids unique within a project.
namespace _3S.ElreVia.Core.Objects
{
    public interface IUniqueIdGenerator
    {
        long GetNext(bool bMarkAsUsed);

        bool IsUsed(long nId);

        void Reset();

        void RestoreFromString(string st);

        string StoreToString();

        void Use(long nId);
    }
}
