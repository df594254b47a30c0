// Stand-in for the host platform: a text of a CFC element or page, read and written through its owner.
namespace _3S.ElreVia.CFCObject
{
    public class CFCText : ICFCText
    {
        private readonly System.Func<string> _get;
        private readonly System.Action<string> _set;

        public CFCText(System.Func<string> get, System.Action<string> set)
        {
            _get = get;
            _set = set;
        }

        public string Text
        {
            get => _get();
            set => _set(value);
        }
    }
}
