// Stand-in for the host platform: one key of the option storage, holding named values and sub keys.
namespace PELTELOR.ElreVia.Core.Options
{
    public interface IOptionKey
    {
        object this[string stValueName] { get; set; }

        bool HasValue(string stValueName, System.Type type);

        IOptionKey CreateSubKey(string stSubKeyName);

        /// <summary>The key's name (a sub key's name as it was created).</summary>
        string Name { get; }
    }
}
