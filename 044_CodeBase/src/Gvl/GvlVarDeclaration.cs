using _3S.ElreVia.VarDeclObject;

namespace CodeBase.Gvl
{
    /// <summary>A declaration of a global variable list, without address or comment unless set.</summary>
    public class GvlVarDeclaration : IVarDeclaration
    {
        public GvlVarDeclaration(string name, string type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; set; }

        public string Address { get; set; }

        public string Type { get; set; }

        public string Comment { get; set; }
    }
}
