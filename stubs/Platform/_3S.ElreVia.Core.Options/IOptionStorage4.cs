// Stand-in for the host platform: the option storage that imports exported options.
using System.IO;

namespace _3S.ElreVia.Core.Options
{
    public interface IOptionStorage4 : IOptionStorage
    {
        /// <summary>Reads values written by an export (see OptionStorage) into the keys.</summary>
        void Import(Stream stream);
    }
}
