// Stand-in for the host platform: a POU with its textual declaration and its implementation.
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.POUObject
{
    public class POUObject : IPOUObject
    {
        public POUObject(string interfaceText, IObject implementation)
        {
            var declaration = new _3S.ElreVia.VarDeclObject.TextVarDeclObject();
            declaration.TextDocument.Text = interfaceText;
            Interface = declaration;
            Implementation = (_3S.ElreVia.ImplementationObject.IImplementationObject)implementation;
        }

        public IMetaObject MetaObject { get; set; }

        public _3S.ElreVia.VarDeclObject.IVarDeclObject Interface { get; }

        public _3S.ElreVia.ImplementationObject.IImplementationObject Implementation { get; }
    }
}
