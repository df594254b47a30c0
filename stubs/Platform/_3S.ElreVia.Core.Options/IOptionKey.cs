// Stand-in for the host platform: one key of the option storage, holding named values and sub keys.
using System;

namespace _3S.ElreVia.Core.Options
{
    public interface IOptionKey
    {
        string Name { get; }

        object this[string stValueName] { get; set; }

        bool HasValue(string stValueName, Type type);

        bool HasSubKey(string stSubKeyName);

        IOptionKey OpenSubKey(string stSubKeyName);

        IOptionKey CreateSubKey(string stSubKeyName);
    }
}
