// Stand-in for the host platform: the option storage with its root keys.
namespace _3S.ElreVia.Core.Options
{
    public interface IOptionStorage
    {
        IOptionKey GetRootKey(OptionRoot root);

        void Save(OptionRoot root, System.IO.Stream stream);
    }
}
