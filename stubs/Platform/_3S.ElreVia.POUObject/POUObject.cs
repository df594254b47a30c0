// Stand-in for the host platform: a POU with its textual declaration and its implementation.
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.POUObject
{
    [TypeGuid("{6f9dac99-8de1-4efc-8465-68ac443b7d08}")]
    public class POUObject : IPOUObject, IPOUObject2
    {
        /// <summary>An empty POU with an ST implementation, as the host's factory makes one.</summary>
        public POUObject()
            : this(string.Empty, new _3S.ElreVia.STObject.STImplementationObject())
        {
        }

        public POUObject(string interfaceText, IObject implementation)
        {
            var declaration = new _3S.ElreVia.VarDeclObject.TextVarDeclObject();
            declaration.TextDocument.Text = interfaceText;
            Interface = declaration;
            Implementation = (_3S.ElreVia.ImplementationObject.IImplementationObject)implementation;
        }

        public IMetaObject MetaObject { get; set; }

        public _3S.ElreVia.VarDeclObject.IVarDeclObject Interface { get; }

        public _3S.ElreVia.ImplementationObject.IImplementationObject Implementation { get; set; }

        public bool AddAttributeSubsequent { get; set; }

        /// <summary>A copy with the same declaration text and a copy of the implementation, in no project yet.</summary>
        public object Clone() => new POUObject(((_3S.ElreVia.VarDeclObject.ITextVarDeclObject)Interface).TextDocument.Text,
            (IObject)(Implementation is System.ICloneable cloneable ? cloneable.Clone() : Implementation));
    }
}
