// Stand-in for the host platform: the option storage, a tree of keys holding named values under each root.
using System;
using System.IO;

namespace _3S.ElreVia.Core.Options
{
    public enum OptionRoot
    {
        User,
        Machine,
        Project
    }

    public interface IOptionKey
    {
        string Name { get; }

        object this[string valueName] { get; set; }

        bool HasValue(string valueName, Type type);

        bool HasSubKey(string name);

        IOptionKey OpenSubKey(string name);

        IOptionKey CreateSubKey(string name);
    }

    public interface IOptionStorage
    {
        IOptionKey GetRootKey(OptionRoot root);
    }

    public interface IOptionStorage4 : IOptionStorage
    {
        /// <summary>Reads values written by an export (see OptionStorage) into the keys.</summary>
        void Import(Stream stream);
    }
}
