// Stand-in for the host platform: a page of a page-oriented CFC chart with its name and description.
namespace _3S.ElreVia.CFCObject
{
    public class CFCPage : ICFCPage
    {
        private string _name = string.Empty;
        private string _description = string.Empty;

        public CFCPage()
        {
            Name = new CFCText(() => _name, value => _name = value);
            Description = new CFCText(() => _description, value => _description = value);
        }

        public ICFCText Name { get; }

        public ICFCText Description { get; }
    }
}
