// Stand-in for the host platform: the option storage with its root keys.
namespace _3S.ElreVia.Core.Options
{
    public interface IOptionStorage
    {
        IOptionKey GetRootKey(OptionRoot root);

        void Save(OptionRoot root, System.IO.Stream stream);

        /// <summary>Raised when a value of a key is set.</summary>
        event OptionEventHandler OptionChanged;
    }

    public class OptionEventArgs : System.EventArgs
    {
        public OptionEventArgs(IOptionKey optionKey, string value)
        {
            OptionKey = optionKey;
            Value = value;
        }

        /// <summary>The key whose value was set.</summary>
        public IOptionKey OptionKey { get; }

        /// <summary>The name of the value that was set.</summary>
        public string Value { get; }
    }

    public delegate void OptionEventHandler(object sender, OptionEventArgs e);
}
